// Stand-in for Castle ActiveRecord (no registry serves it): the NHibernate properties that
// ActiveRecordStarter.Initialize builds its session factory with.
using System;
using System.Collections.Generic;

namespace Castle.ActiveRecord.Framework
{
	public interface IConfigurationSource
	{
		IDictionary<string, string> GetConfiguration(Type type);
	}
}

namespace Castle.ActiveRecord.Framework.Config
{
	public class InPlaceConfigurationSource : IConfigurationSource
	{
		private readonly Dictionary<Type, IDictionary<string, string>> configurations = new Dictionary<Type, IDictionary<string, string>>();

		public void Add(Type type, IDictionary<string, string> properties)
		{
			configurations[type] = properties;
		}

		public IDictionary<string, string> GetConfiguration(Type type)
		{
			return configurations[type];
		}
	}
}
