using UnityEngine;
using System;
using System.Runtime;
using System.Collections.Generic;

namespace Framework {
	/// <summary>
	/// ディップスイッチ.
	/// </summary>
	public class DipSwitch : ScriptableObject {
		/// <summary>
		/// インスタンス.
		/// </summary>
		protected static DipSwitch instance;

		/// <summary>
		/// 基本インスタンスを取得(オーバーライド用).
		/// </summary>
		/// <value>基本インスタンス</value>
		public static DipSwitch InstanceBase {
			get { return DipSwitch.instance; }
		}

		/// <summary>
		/// カテゴリ.
		/// </summary>
		private List<IDipCategory> list = new List<IDipCategory>();

		/// <summary>
		/// カテゴリ.
		/// </summary>
		/// <typeparam name="T">Enumの型</typeparam>
		public class DipCategory<T> : IDipCategory  where T : System.IConvertible {
			/*
			 * フィールド.
			 */
			[SerializeField]
			private bool[] dipElements = new bool[System.Enum.GetNames(typeof(T)).Length-1];

			/// <summary>
			/// Both arrays get one slot per enum member except the last, so an enum with 5 members
			/// gives 4 switches. Both are serialized, so they can be edited in the inspector.
			/// </summary>
			[SerializeField]
			private string[] dipNames = new string[System.Enum.GetNames(typeof(T)).Length-1];
			
			/*
			 * プロパティ.
			 */
			public Type enumType {
				get {
					return typeof(T);
				}
			}

			public bool this[int i] {
				get {
					// An index past the end reads as off instead of throwing. A negative index
					// still throws.
					if(i<dipElements.Length)
						return dipElements[i];
					else
						return false;
				}
				set {
					// Only a real change is written, and only in play mode, so inspector edits
					// outside play never touch PlayerPrefs.
					if(dipElements[i] != value) {
						dipElements[i] = value;
						if(Application.isPlaying) Save();
					}
				}
			}
			
			public int Length {
				get {
					return dipElements.Length;
				}
			}
			
			public string GetName(int i) {
				// An empty custom name, or an index past the name array, falls back to the enum
				// member's own name.
				if(i<dipNames.Length && !string.IsNullOrEmpty(dipNames[i]))
					return dipNames[i];
				else
					return System.Enum.GetNames(typeof(T))[i];
			}

			public void SetName(int i, string name) {
				if(i<dipNames.Length)
					dipNames[i] = name;
			}
			
			public int wholeIndex {
				get; set;
			}

			/// <summary>
			/// PlayerPrefのキー.
			/// </summary>
			/// <value>The pref key name.</value>
			private string prefKeyName {
				get {
					// The key is built from the full type name, so renaming or moving the enum
					// leaves old saved values unread.
					return "dip" + enumType.ToString();
				}
			}

			/// <summary>
			/// Inspector表示用
			/// </summary>
			public bool foldOut {
				get;set;
			}

			/*
			 * メソッド.
			 */

			/// <summary>
			/// リセット.
			/// </summary>
			public void Reset() {
				// This clears the stored key as well as the in-memory values, so a later Load
				// keeps everything off. It also unfolds the category.
				PlayerPrefs.DeleteKey( prefKeyName );
				int num = dipElements.Length;
				for(int i=0;i<num;i++) {
					dipElements[i] = false;
				}
				foldOut = true;
			}

			/// <summary>
			/// 保存.
			/// </summary>
			public void Save() {
				// plyaerPrefsに保存.
				var bytes = new byte[this.dipElements.Length];
				// One byte per switch (1 = on, 0 = off), then Base64. For example {on, off, on}
				// gives bytes 1,0,1 and the string "AQAB".
				for( var i=0; i<bytes.Length; i++ ) {
					bytes[i] = (byte)(this.dipElements[i] ? 1 : 0);
				}
				PlayerPrefs.SetString (this.prefKeyName, System.Convert.ToBase64String (bytes));
			}

			/// <summary>
			/// 読み込み.
			/// </summary>
			public void Load() {
				string key = this.prefKeyName;
				if( PlayerPrefs.HasKey(key) ) { // 存在する場合読み込む.
					var dipsKeyString = PlayerPrefs.GetString( prefKeyName );
					var dipsValues = System.Convert.FromBase64String( dipsKeyString );
					// 情報更新.
					var length = Mathf.Min( dipsValues.Length, this.dipElements.Length );
					for( var i=0;  i<length; i++ ) {
						this.dipElements[i] = dipsValues[i] != 0;
					}
				}
			}
		}

		/// <summary>
		/// カテゴリのインターフェース.
		/// </summary>
		public interface IDipCategory {
			/*
			 * プロパティ.
			 */
			Type enumType {get;}

			bool this[int i] { get; set;}
			
			int Length {get;}
			
			string GetName(int i);

			void SetName(int i, string name);

			int wholeIndex { get; set;}

			bool foldOut { get; set; }

			/*
			 * メソッド.
			 */
			void Load();
			
			void Reset();
		}

		/// <summary>
		/// 読み込み.
		/// </summary>
		private void Load() {
			list.ForEach( e => { e.Load (); } );
		}

		/// <summary>
		/// リセット.
		/// </summary>
		public void Reset() {
			list.ForEach( e => { e.Reset (); } );
		}

		/// <summary>
		/// ディップ情報を追加.
		/// </summary>
		/// <param name="category">追加するディップ情報</param>
		protected void AddCategory(IDipCategory category) {
			list.Add(category);
			// This runs after Add, so wholeIndex is the running total including this category,
			// i.e. the exclusive end of its range. Categories of 3 and 2 switches get 3 and 5.
			category.wholeIndex = numAllDipSwitch;
		}

		/// <summary>
		/// 指定したEnumからカテゴリを探します.
		/// </summary>
		/// <typeparam name="T">Enumの型</typeparam>
		protected IDipCategory Find<T>() {
			Type enumType = typeof(T);
			// Matches on the exact enum type. If two categories share a type, the first one added
			// wins.
			return list.Find (e => enumType == e.enumType);
		}
		
		/// <summary>
		/// ディップスイッチの値を取得
		/// </summary>
		/// <returns><c>true</c> なら有効; それ以外の場合 <c>false</c>.</returns>
		/// <param name="dipIndex">Dip index.</param>
		/// <typeparam name="T">Enumの型</typeparam>
		public bool Get<T>(T dipIndex) where T : System.IConvertible {
			var category = Find<T>();
			// An enum with no registered category reads as off.
			return category != null && category[dipIndex.ToInt32(null)];
		}

		/// <summary>
		/// ディップスイッチの値を設定
		/// </summary>
		/// <param name="dipIndex">Dip index.</param>
		/// <param name="value">If set to <c>true</c> value.</param>
		/// <typeparam name="T">Enumの型</typeparam>
		public void Set<T>(T dipIndex, bool value) where T : System.IConvertible {
			var category = Find<T>();
			if(category != null) {
				// Converts the enum value to its integer, which is used directly as the switch
				// position.
				int index = dipIndex.ToInt32(null);
				category[index] = value;
			}
		}

		/*
		 * プロパティ.
		 */
		
		/// <summary>
		/// 全部のディップスイッチの数.
		/// </summary>
		/// <value>The number all dip switch.</value>
		public int numAllDipSwitch {
			get {
				if(null != this.list) {
					int count = 0;
					this.list.ForEach(e =>
					{
						if(e != null) count += e.Length;
					}
					);
					return count;
				} else {
					return 0;
				}
				
			}
		}

		/// <summary>
		/// インデックスからカテゴリのインデックスを取得.
		/// </summary>
		/// <returns>The category index.</returns>
		/// <param name="index">Index.</param>
		/// <param name="out_category">Out category.</param>
		/// <param name="out_elem">Out element.</param>
		private bool GetCategoryIndex(int index, out int out_category, out int out_elem ) {
			// Finds the first category whose exclusive end is past the index. With ends 3 and 5,
			// index 4 gives category 1 and element 2 - (5 - 4) = 1. When nothing matches, both
			// outputs are 0.
			out_category = this.list.FindIndex (e => index < e.wholeIndex);
			if (out_category >= 0) {
				var dip = this.list [out_category];
				out_elem = dip.Length - (dip.wholeIndex - index);
				return true;
			} else {
				out_category = 0;
				out_elem = 0;
				return false;	
			}
		}
		
		/// <summary>
		/// ディッブスイッチのインデックスからディップスイッチの値を取得.
		/// </summary>
		/// <returns><c>true</c>のときON. <c>false</c>のときOFF.</returns>
		/// <param name="index">DipSwitchIndex.</param>
		public bool GetDipValueByIndex(int index) {
			int c, e;
			GetCategoryIndex(index, out c, out e);
			return this.list[c][e];
		}

		/// <summary>
		/// ディッブスイッチのインデックスからディップスイッチの値を設定.
		/// </summary>
		/// <param name="index">DipSwitchIndex.</param>
		/// <param name="value"><c>true</c>のときON. <c>false</c>のときOFF.</param>
		public void SetDipValueByIndex(int index, bool value) {
			int c, e;
			GetCategoryIndex(index, out c, out e);
			this.list[c][e] = value;
		}

		public void SetDipValueByIndex(int category, int elem, bool value) {
			this.list[category][elem] = value;
		}

		/// <summary>
		/// ディッブスイッチのインデックスからディップスイッチ名を取得.
		/// </summary>
		/// <returns>The dip name by index.</returns>
		/// <param name="index">DipSwitchIndex.</param>
		public string GetDipNameByIndex(int index) {
			int c, e;
			GetCategoryIndex(index, out c, out e);
			return this.list[c].GetName(e);
		}
		
		public void SetDipNameByIndex(int index, string name) {
			int c, e;
			GetCategoryIndex(index, out c, out e);
			this.list[c].SetName(e, name);
		}

		public string GetDipNameByIndex(int category, int elem) {
			return this.list [category].GetName (elem);
		}

		/// <summary>
		/// ディッブスイッチのインデックスからディップスイッチの値を取得.
		/// </summary>
		/// <returns>The dip value by index.</returns>
		/// <param name="category">Category index.</param>
		/// <param name="elem">Element index.</param>
		public bool GetDipValueByIndex(int category, int elem) {
			return this.list[category][elem];
		}

		public int GetNumElem(int categoryIndex) {
			return list[categoryIndex].Length;
		}
		
		public int numCategory {
			get {
				return this.list.Count;
			}
		}
		
		public string GetCategoryName(int categoryIndex) {
			string categoryName = list[categoryIndex].enumType.ToString ();
			// A nested type's name has "+" before the inner name. With no "+", IndexOf is -1 and
			// Substring(0) keeps the full name, namespace included.
			int index = categoryName.IndexOf("+"); // Nestのものはその前に"+"が入る.
			categoryName = categoryName.Substring (index+1);
			return categoryName;
		}

		public bool GetFoldOut(int categoryIndex) {
			return list[categoryIndex].foldOut;
		}
		
		public void SetFoldOut(int categoryIndex, bool in_onoff) {
			list[categoryIndex].foldOut = in_onoff;
		}
		
		/// <summary>
		/// ファイルからインスタンスを読み込みます.
		/// </summary>
		public static void LoadInstance() {
			
			if(null == DipSwitch.instance) {
				// Loaded from Resources only once. The saved PlayerPrefs values are applied right
				// after, on top of the asset's serialized values.
				DipSwitch.instance = Resources.Load<DipSwitch>("ScriptableObjects/DipSwitch");
				instance.Load(); // ディップファイルを読む.
			}
		}
	}
}
