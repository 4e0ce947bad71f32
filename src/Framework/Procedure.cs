/*
 * Holds one parameterless delegate that can be replaced through either setter and run later with
 * Execute, which does nothing while the delegate is null.
 */
using System;
using UnityEngine;

namespace Framework {

	/// <summary>
	/// 実行する処理を保持するクラス.
	/// </summary>
	public class Procedure {
		System.Action m_Func = null;
		bool m_Verbose = false;

		public Procedure() { m_Func = null; }
		public Procedure( System.Action f ) { this.m_Func = f; }

		public System.Action Func{
			get{ return m_Func;}
			set{
				VerbosePrint( value );
				m_Func = value;
			}
		}

		public System.Action FuncExec{
			set{
				VerbosePrint( value );
				m_Func = value;
			}
		}

		public bool Verbose {
			get{ return this.m_Verbose; }
			set{ this.m_Verbose = value; }
		}

		~Procedure() { 
			this.m_Func = null;
		}

		/// <summary>
		/// The field is read at call time, so whichever delegate was assigned last is the one that
		/// runs.
		/// </summary>
		public void Execute() {
			if ( this.m_Func != null ) {
				m_Func();
			}
		}

		void VerbosePrint( System.Delegate func ) {
			if ( Verbose ) {
			}
		}
	}
}
