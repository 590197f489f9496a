using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Norvedex.Common
{
	/// <summary>
	/// Runs the data portal calls: it creates or takes the business object and calls its
	/// DataPortal_Create / _Fetch / _Update (or the named method of Invoke). The service registers
	/// it for remoting as "ServerDataPortal.rem"; without a portal server the client runs it in
	/// process.
	/// </summary>
	public class ServerDataPortal : MarshalByRefObject
	{
		private static volatile bool _portalIsBusy;

		/// <summary>
		/// Set while a job (index rebuild) needs the database alone; the portal-invoke handlers
		/// hold calls while it is set.
		/// </summary>
		public static bool PortalIsBusy
		{
			get { return _portalIsBusy; }
			set { _portalIsBusy = value; }
		}

		public void SetPortalBusyStatus(bool isBusy)
		{
			PortalIsBusy = isBusy;
		}

		public DataPortalResult Create(object criteria, DataPortalContext context)
		{
			return Run(context, null, delegate
			{
				object obj = Activator.CreateInstance(ObjectType(criteria), true);
				CallDataPortalMethod(obj, "DataPortal_Create", criteria, context);
				return obj;
			});
		}

		public DataPortalResult Fetch(object criteria, DataPortalContext context)
		{
			return Run(context, null, delegate
			{
				object obj = Activator.CreateInstance(ObjectType(criteria), true);
				CallDataPortalMethod(obj, "DataPortal_Fetch", criteria, context);
				return obj;
			});
		}

		public DataPortalResult Update(object obj, object criteria, DataPortalContext context)
		{
			return Run(context, obj, delegate
			{
				CallDataPortalMethod(obj, "DataPortal_Update", criteria, context);
				return obj;
			});
		}

		public DataPortalResult Invoke(object obj, string methodName, object[] args, DataPortalContext context)
		{
			return Run(context, obj, delegate { return new[] { CallMethod(obj, methodName, args ?? new object[0], true), obj }; });
		}

		/// <summary>
		/// The business type of a criteria object: the type a <see cref="CriteriaBase"/> names,
		/// otherwise the class the criteria class is nested in.
		/// </summary>
		private static Type ObjectType(object criteria)
		{
			CriteriaBase criteriaBase = criteria as CriteriaBase;
			if (criteriaBase != null && criteriaBase.ObjectType != null) return criteriaBase.ObjectType;
			return criteria.GetType().DeclaringType;
		}

		private delegate object PortalCall();

		/// <summary>
		/// A remote call brings the caller's context onto this thread and raises the portal-invoke
		/// event on this side; the result carries the global context back.
		/// </summary>
		private static DataPortalResult Run(DataPortalContext context, object received, PortalCall call)
		{
			bool remote = context != null && context.IsRemotePortal;
			if (remote)
			{
				ApplicationContext.SetContext(context.ClientContext, context.GlobalContext);
				SerializationNotification.OnDeserialized(received);
				ClientDataPortal.RaiseOnDataPortalInvoke(new DataPortalEventArgs(context));
			}
			try
			{
				DataPortalResult result = new DataPortalResult(call());
				if (remote) SerializationNotification.OnSerializing(result.ReturnObject);
				return result;
			}
			finally
			{
				if (remote) ApplicationContext.SetContext(null, null);
			}
		}

		/// <summary>
		/// Calls a DataPortal_ method, between the object's DataPortal_OnDataPortalInvoke and
		/// DataPortal_OnDataPortalInvokeComplete hooks where it has them.
		/// </summary>
		private static void CallDataPortalMethod(object obj, string methodName, object criteria, DataPortalContext context)
		{
			DataPortalEventArgs e = new DataPortalEventArgs(context);
			CallMethod(obj, "DataPortal_OnDataPortalInvoke", new object[] { e }, false);
			CallMethod(obj, methodName, new object[] { criteria }, true);
			CallMethod(obj, "DataPortal_OnDataPortalInvokeComplete", new object[] { e }, false);
		}

		/// <summary>
		/// Calls a method of the object by name, whatever its access, looking through the base
		/// classes as well; among overloads the one whose parameters take the arguments wins. An
		/// exception of the method is thrown on as it is.
		/// </summary>
		private static object CallMethod(object obj, string methodName, object[] args, bool required)
		{
			MethodInfo found = null;
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != methodName || method.GetParameters().Length != args.Length) continue;
					if (Accepts(method.GetParameters(), args)) { found = method; break; }
					if (found == null) found = method;
				}
				if (found != null && Accepts(found.GetParameters(), args)) break;
			}
			if (found == null)
			{
				if (!required) return null;
				throw new MissingMethodException(obj.GetType().FullName, methodName);
			}
			try
			{
				return found.Invoke(found.IsStatic ? null : obj, args);
			}
			catch (TargetInvocationException ex)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		private static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))
					return false;
			}
			return true;
		}
	}
}
