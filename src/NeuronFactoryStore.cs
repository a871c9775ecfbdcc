using System;
using System.Collections.Generic;
using System.Reflection;

namespace DeepThought
{
	/// <summary>
	/// Registry of neuron classes by node type name; unregistered types are built as plain neurons.
	/// </summary>
	public static class NeuronFactoryStore
	{
		private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		private static Dictionary<string, Func<CreationParameters, object>> s_params = new Dictionary<string, Func<CreationParameters, object>>();

		/// <summary>
		/// Registers T for a node type; makeParam, when given, supplies the creation parameter of
		/// each node of that type before it is built.
		/// </summary>
		public static void add<T>(string typeName, Func<CreationParameters, object> makeParam = null) where T : Neuron
		{
			s_types[typeName] = typeof(T);
			if (makeParam != null)
			{
				s_params[typeName] = makeParam;
			}
			else
			{
				s_params.Remove(typeName);
			}
		}

		public static Neuron create(string typeName, Neuron parent, CreationParameters parameters)
		{
			Type type;
			if (!s_types.TryGetValue(typeName, out type))
			{
				return new Neuron(parent, parameters);
			}
			Func<CreationParameters, object> makeParam;
			if (parameters.param == null && s_params.TryGetValue(typeName, out makeParam))
			{
				parameters.param = makeParam(parameters);
			}
			try
			{
				return (Neuron)Activator.CreateInstance(type, parent, parameters);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
