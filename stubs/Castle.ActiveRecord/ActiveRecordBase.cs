// Stand-in for Castle ActiveRecord (no registry serves it): the base of the models, with the
// saves and static finders that the program calls.
using NHibernate.Criterion;

namespace Castle.ActiveRecord
{
	public abstract class ActiveRecordBase
	{
		protected internal static ISessionFactoryHolder holder;
	}

	public abstract class ActiveRecordBase<T> : ActiveRecordBase where T : class
	{
		public virtual void Save()
		{
			ActiveRecordMediator<T>.Save(this as T);
		}

		public virtual void SaveAndFlush()
		{
			ActiveRecordMediator<T>.SaveAndFlush(this as T);
		}

		public static T[] FindAll(DetachedCriteria criteria, params Order[] orders)
		{
			return ActiveRecordMediator<T>.FindAll(criteria, orders);
		}

		public static T FindFirst(DetachedCriteria criteria, params Order[] orders)
		{
			return ActiveRecordMediator<T>.FindFirst(criteria, orders);
		}

		public static T[] SlicedFindAll(int firstResult, int maxResults, DetachedCriteria criteria, params Order[] orders)
		{
			return ActiveRecordMediator<T>.SlicedFindAll(firstResult, maxResults, criteria, orders);
		}
	}
}
