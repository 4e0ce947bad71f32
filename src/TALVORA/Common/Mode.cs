/*
 * Runs a per-state method by reflection. set looks up an owner method named after the enum value
 * plus _Proc, and proc invokes it on each call if one was found.
 */
using System.Reflection;

namespace TALVORA.Common
{
	// 状態遷移: set した状態名 + "_Proc" のメソッドを proc() で毎回呼ぶ (無ければ何もしない)
	public class Mode
	{
		private object m_owner;
		private MethodInfo m_proc;

		public static Mode create<T>(object owner) where T : struct
		{
			return new Mode { m_owner = owner };
		}

		public void set(System.Enum state)
		{
			m_proc = m_owner.GetType().GetMethod( state + "_Proc", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
		}

		public void proc()
		{
			if( m_proc != null )
			{
				m_proc.Invoke( m_owner, null );
			}
		}
	}
}
