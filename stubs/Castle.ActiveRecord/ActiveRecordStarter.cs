// Stand-in for Castle ActiveRecord (no registry serves it): maps every [ActiveRecord] class of an
// assembly into NHibernate and builds the session factory that the finders and scopes use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using Castle.ActiveRecord.Framework;
using NHibernate.Cfg;

namespace Castle.ActiveRecord
{
	public static class ActiveRecordStarter
	{
		private static readonly object initLock = new object();

		public static bool IsInitialized { get; private set; }

		public static void Initialize(Assembly assembly, IConfigurationSource source)
		{
			lock (initLock)
			{
				if (IsInitialized)
				{
					throw new ActiveRecordException("You can't invoke ActiveRecordStarter.Initialize more than once");
				}
				var cfg = new Configuration();
				// Names are quoted only where a model quotes them, never looked up as keywords.
				cfg.SetProperty(NHibernate.Cfg.Environment.Hbm2ddlKeyWords, "none");
				// A key with a private setter (SchemaInfo.Version) is set on the real object only.
				cfg.SetProperty(NHibernate.Cfg.Environment.UseProxyValidator, "false");
				cfg.AddProperties(source.GetConfiguration(typeof(ActiveRecordBase)));
				foreach (var type in assembly.GetTypes().Where(t => t.GetCustomAttribute<ActiveRecordAttribute>() != null))
				{
					cfg.AddXmlString(BuildMapping(type));
				}
				ActiveRecordBase.holder?.Dispose();
				ActiveRecordBase.holder = new SessionFactoryHolder(cfg.BuildSessionFactory());
				IsInitialized = true;
			}
		}

		public static void ResetInitializationFlag()
		{
			IsInitialized = false;
		}

		private static string Name(Type type) => $"{type.FullName}, {type.Assembly.GetName().Name}";

		private static string Attr(string name, object value) =>
			value == null ? "" : $" {name}=\"{SecurityElement.Escape(value.ToString())}\"";

		private static string Cache(CacheEnum cache, string region = null)
		{
			switch (cache)
			{
				case CacheEnum.ReadOnly: return $"<cache usage=\"read-only\"{Attr("region", region)}/>";
				case CacheEnum.ReadWrite: return $"<cache usage=\"read-write\"{Attr("region", region)}/>";
				case CacheEnum.NonStrictReadWrite: return $"<cache usage=\"nonstrict-read-write\"{Attr("region", region)}/>";
				default: return "";
			}
		}

		private static string Cascade(string value) => value == "none" ? null : value;

		private static string Hyphenate(Enum value) =>
			string.Concat(value.ToString().Select((c, i) => i > 0 && char.IsUpper(c) ? "-" + char.ToLower(c) : char.ToLower(c).ToString()));

		/// <summary>
		/// Only PrimaryKey, Property, BelongsTo and HasMany attributes on public instance
		/// properties are mapped here. Castle ActiveRecord also maps others, such as Field, Version
		/// and HasAndBelongsToMany, which this stub ignores.
		/// </summary>
		internal static string BuildMapping(Type type)
		{
			var ar = type.GetCustomAttribute<ActiveRecordAttribute>();
			var xml = new StringBuilder("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\">");
			xml.Append($"<class name=\"{Name(type)}\" table=\"{ar.Table}\" lazy=\"{(ar.Lazy ? "true" : "false")}\" mutable=\"{(ar.Mutable ? "true" : "false")}\">");
			xml.Append(Cache(ar.Cache, ar.CacheRegion));
			var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
			foreach (var p in properties)
			{
				var pk = p.GetCustomAttribute<PrimaryKeyAttribute>();
				if (pk != null)
				{
					string generator = p.PropertyType == typeof(int) ? "native" : "assigned";
					xml.Append($"<id name=\"{p.Name}\" column=\"{pk.Column ?? p.Name}\"><generator class=\"{generator}\"/></id>");
				}
			}
			foreach (var p in properties)
			{
				var prop = p.GetCustomAttribute<PropertyAttribute>();
				if (prop != null)
				{
					xml.Append($"<property name=\"{p.Name}\" column=\"{prop.Column ?? p.Name}\"{Attr("type", prop.ColumnType)}/>");
				}
				var belongs = p.GetCustomAttribute<BelongsToAttribute>();
				if (belongs != null)
				{
					xml.Append($"<many-to-one name=\"{p.Name}\" column=\"{belongs.Column}\" class=\"{Name(p.PropertyType)}\"");
					xml.Append(Attr("lazy", belongs.Lazy == FetchWhen.Immediate ? "false" : "proxy"));
					xml.Append(Attr("fetch", belongs.Fetch == FetchEnum.Unspecified ? null : Hyphenate(belongs.Fetch)));
					xml.Append(Attr("cascade", Cascade(Hyphenate(belongs.Cascade))));
					xml.Append(Attr("property-ref", belongs.PropertyRef));
					xml.Append("/>");
				}
				var many = p.GetCustomAttribute<HasManyAttribute>();
				if (many != null)
				{
					Type child = p.PropertyType.GetGenericArguments()[0];
					// The key column, and property-ref where there is one, come from the child's
					// link back to this type.
					var back = child.GetProperties().Select(c => new { c.PropertyType, Link = c.GetCustomAttribute<BelongsToAttribute>() })
						.First(c => c.Link != null && c.PropertyType.IsAssignableFrom(type)).Link;
					xml.Append($"<bag name=\"{p.Name}\" lazy=\"{(many.Lazy ? "true" : "false")}\"");
					xml.Append(Attr("batch-size", many.BatchSize > 0 ? (object)many.BatchSize : null));
					xml.Append(Attr("cascade", Cascade(Hyphenate(many.Cascade))));
					xml.Append(">").Append(Cache(many.Cache));
					xml.Append($"<key column=\"{back.Column}\"{Attr("property-ref", back.PropertyRef)}/>");
					xml.Append($"<one-to-many class=\"{Name(child)}\"/></bag>");
				}
			}
			return xml.Append("</class></hibernate-mapping>").ToString();
		}
	}
}
