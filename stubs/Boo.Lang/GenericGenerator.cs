// Stand-in for the runtime of Boo, which Unity's UnityScript compiler emitted into converted
// scripts (the registry doesn't serve Boo.Lang): generator classes, as the converted coroutines
// derive from them.
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A generator's state machine: MoveNext switches on _state; Yield(n, v) hands v out
	/// and resumes at state n next time.</summary>
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected T _current;
		protected int _state;

		protected GenericGeneratorEnumerator() { _state = 0; }

		public T Current { get { return _current; } }

		object IEnumerator.Current { get { return _current; } }

		public abstract bool MoveNext();

		public virtual void Reset() { _state = 0; }

		public void Dispose() { }

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state)
		{
			_state = state;
			_current = default(T);
			return true;
		}
	}
}
