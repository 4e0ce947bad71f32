/*
 * Singleton start button. Its static isColliderEnabled setter turns the child UIButton's collider
 * on or off, and does nothing when no instance exists. The button is found in children once and
 * cached; the lookup is tried on singleton awake and again before each collider change. The base
 * PressStart only calls Framework.CppPluginFramework.DetectRoot and is virtual so subclasses can
 * replace it.
 */
namespace Telrorex
{
    /// <summary>
    /// ゲーム開始ボタンのベースクラス.
    /// </summary>
    public class UiStartButtonBase : Framework.SingletonBase<UiStartButtonBase>
    {
        private UIButton	m_button	= null;

        /// <summary>
        /// コライダー有効化の設定.
        /// </summary>
        public static bool isColliderEnabled
        {
            set
            {
                if (Instance != null)
                {
	                Instance.init_button();
                	// Assumes a UIButton exists among the children and that its object carries a
                	// Collider.
                	Instance.m_button.GetComponent<UnityEngine.Collider>().enabled = value;
                }
            }
        }

        /// <summary>
        /// シングルトン初期化後に呼び出される関数.
        /// </summary>
        protected override void OnSingletonAwake()
        {
            init_button();
        }

        /// <summary>
        /// クリックタイミングの防御.
        /// </summary>
        public void ClickGuard()
        {
	        CommonContainer.Title.SetButtonEnable(false);	// 通信路に入るタイミングでタッチ防御.
        }

        /// <summary>
        /// 開始ボタンが押下された時の処理. ベースとしてタイトルへの遷移を処理する. Override して任意の挙動に変更可能.
        /// </summary>
	    public virtual void PressStart()
		{
            Framework.CppPluginFramework.DetectRoot();
        }

        private void init_button()
        {
	        if (m_button == null)
    	    {
        	    m_button = GetComponentInChildren<UIButton>();
        	}
    	}
	}
}
