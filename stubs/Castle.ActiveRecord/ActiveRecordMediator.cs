// Stand-in for Castle ActiveRecord (no registry serves it): the finders and saves that the
// program calls, run through NHibernate in the current scope's session or a short one.
using System;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;

namespace Castle.ActiveRecord
{
	public class ActiveRecordMediator
	{
		public static ISessionFactoryHolder GetSessionFactoryHolder()
		{
			return ActiveRecordBase.holder;
		}

		/// <summary>
		/// A connection that cannot be opened reaches the caller as the driver's own exception;
		/// any other failure is wrapped in an ActiveRecordException.
		/// </summary>
		internal static R Execute<R>(Type type, Func<ISession, R> action, bool flush = false)
		{
			var holder = ActiveRecordBase.holder ?? throw new ActiveRecordException("ActiveRecordStarter.Initialize has not been called");
			ISession session = holder.CreateSession(type);
			try
			{
				_ = session.Connection;
				try
				{
					R result = action(session);
					if (flush)
					{
						session.Flush();
					}
					return result;
				}
				catch (Exception e) when (!(e is ActiveRecordException))
				{
					throw new ActiveRecordException($"Could not perform the operation for {type.Name}", e);
				}
			}
			finally
			{
				holder.ReleaseSession(session);
			}
		}
	}

	public class ActiveRecordMediator<T> : ActiveRecordMediator where T : class
	{
		private static T[] List(ICriteria criteria, Order[] orders)
		{
			foreach (var order in orders)
			{
				criteria.AddOrder(order);
			}
			return criteria.List<T>().ToArray();
		}

		private static DetachedCriteria Detached(ICriterion[] criteria)
		{
			var query = DetachedCriteria.For<T>();
			foreach (var criterion in criteria)
			{
				query.Add(criterion);
			}
			return query;
		}

		public static T[] FindAll()
		{
			return FindAll(new ICriterion[0]);
		}

		public static T[] FindAll(params ICriterion[] criteria)
		{
			return FindAll(new Order[0], criteria);
		}

		public static T[] FindAll(Order[] orders, params ICriterion[] criteria)
		{
			return FindAll(Detached(criteria), orders);
		}

		public static T[] FindAll(DetachedCriteria criteria, params Order[] orders)
		{
			return Execute(typeof(T), session => List(criteria.GetExecutableCriteria(session), orders));
		}

		public static T[] FindAllByProperty(string property, object value)
		{
			return FindAll(value == null ? Restrictions.IsNull(property) : Restrictions.Eq(property, value));
		}

		public static T FindFirst(DetachedCriteria criteria, params Order[] orders)
		{
			return SlicedFindAll(0, 1, criteria, orders).FirstOrDefault();
		}

		public static T FindFirst(Order[] orders, params ICriterion[] criteria)
		{
			return FindFirst(Detached(criteria), orders);
		}

		/// <summary>Throws when no row has the key.</summary>
		public static T FindByPrimaryKey(object id)
		{
			return Execute(typeof(T), session => session.Get<T>(id))
				?? throw new ActiveRecordException($"Could not find {typeof(T).Name} with primary key {id}");
		}

		public static T[] SlicedFindAll(int firstResult, int maxResults, DetachedCriteria criteria, params Order[] orders)
		{
			return Execute(typeof(T), session =>
				List(criteria.GetExecutableCriteria(session).SetFirstResult(firstResult).SetMaxResults(maxResults), orders));
		}

		public static int Count(DetachedCriteria criteria)
		{
			return Execute(typeof(T), session =>
				Convert.ToInt32(criteria.GetExecutableCriteria(session).SetProjection(Projections.RowCount()).UniqueResult()));
		}

		/// <summary>Saves or updates; outside a scope the change is written at once.</summary>
		public static void Save(T instance)
		{
			Execute(typeof(T), session => { session.SaveOrUpdate(instance); return 0; }, SessionScope.Current == null);
		}

		public static void SaveAndFlush(T instance)
		{
			Execute(typeof(T), session => { session.SaveOrUpdate(instance); return 0; }, true);
		}
	}
}
