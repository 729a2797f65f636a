// Small working replacement for the Boo.Lang runtime, which no package registry serves: only the
// members that src/ calls, written from their use here.
using System;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A negative index counts from the end.
		public static int NormalizeArrayIndex(Array array, int index) => index < 0 ? index + array.Length : index;

		public static object Coerce(object value, Type toType)
		{
			if (toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(ICallable) && value is Delegate function) return new DelegateCallable(function);
			throw new InvalidCastException();
		}

		class DelegateCallable(Delegate function) : ICallable
		{
			public object Call(object[] args) => function.DynamicInvoke(args);
		}
	}
}
