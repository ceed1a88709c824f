// Stand-in for Castle ActiveRecord (no registry serves it): session scopes and the holder of the
// NHibernate session factory. While a scope is open on the thread, every finder and Save uses its
// one session; outside a scope each call gets a short session of its own.
using System;
using NHibernate;

namespace Castle.ActiveRecord
{
	public enum FlushAction { Auto, Never }

	public class SessionScope : IDisposable
	{
		[ThreadStatic]
		private static SessionScope current;

		private readonly SessionScope parent;
		private readonly FlushAction flushAction;
		private ISession session;
		private bool disposed;

		public SessionScope() : this(FlushAction.Auto) { }

		/// <summary>A scope opened inside another shares its session.</summary>
		public SessionScope(FlushAction flushAction)
		{
			this.flushAction = flushAction;
			parent = current;
			current = this;
		}

		internal static SessionScope Current => current;

		internal ISession GetSession(ISessionFactory factory)
		{
			if (parent != null)
			{
				return parent.GetSession(factory);
			}
			if (session == null)
			{
				session = factory.OpenSession();
				session.FlushMode = flushAction == FlushAction.Never ? FlushMode.Manual : FlushMode.Auto;
			}
			return session;
		}

		private ISession OpenedSession => parent != null ? parent.OpenedSession : session;

		public void Flush()
		{
			OpenedSession?.Flush();
		}

		public void Dispose()
		{
			if (disposed)
			{
				return;
			}
			disposed = true;
			current = parent;
			try
			{
				if (flushAction == FlushAction.Auto && OpenedSession != null && OpenedSession.IsOpen)
				{
					OpenedSession.Flush();
				}
			}
			finally
			{
				if (parent == null)
				{
					session?.Dispose();
				}
			}
		}
	}

	public class ThreadScopeInfo
	{
		public bool HasInitializedScope => SessionScope.Current != null;
	}

	public interface ISessionFactoryHolder : IDisposable
	{
		ThreadScopeInfo ThreadScopeInfo { get; }
		ISessionFactory[] GetSessionFactories();
		/// <summary>The scope's session inside a scope, else a new one to hand to ReleaseSession.</summary>
		ISession CreateSession(Type type);
		void ReleaseSession(ISession session);
	}

	internal class SessionFactoryHolder : ISessionFactoryHolder
	{
		private readonly ISessionFactory factory;

		public SessionFactoryHolder(ISessionFactory factory)
		{
			this.factory = factory;
		}

		public ThreadScopeInfo ThreadScopeInfo { get; } = new ThreadScopeInfo();

		public ISessionFactory[] GetSessionFactories() => new[] { factory };

		public ISession CreateSession(Type type)
		{
			return SessionScope.Current != null ? SessionScope.Current.GetSession(factory) : factory.OpenSession();
		}

		public void ReleaseSession(ISession session)
		{
			if (SessionScope.Current == null)
			{
				session.Dispose();
			}
		}

		public void Dispose()
		{
			factory.Dispose();
		}
	}
}
