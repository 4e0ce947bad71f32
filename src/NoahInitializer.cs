/*
 * On Awake, finds or creates the GameObject named "Noah", moves it under this object's parent,
 * adds the handler, facade and init-sequence components named by the three serialized string
 * fields unless that object already has them, then destroys its own GameObject. The names must
 * resolve through System.Type.GetType. The order of attachment matters: SysNoahFacade looks up its
 * SysNoahHandler on the same object, and the init sequence depends on the facade.
 */
using UnityEngine;

/// <summary>
/// Noah初期化
/// </summary>
public class NoahInitializer : MonoBehaviour
{
    //====================================================================================================
    /// <summary>
    /// Verbose
    /// </summary>
    //====================================================================================================
    public class Verbose : TALVORA.Common.Verbose<Verbose> {}

    //====================================================================================================
    // 変数
    //====================================================================================================
    // Handlerクラス名
    public string classNameHandler;

    // ファサードクラス名
    public string classNameFacade;

    // 初期化シーケンスのクラス名
    public string classNameInitSequence;

    //====================================================================================================
    // 起動時処理
    //====================================================================================================
    private void Awake()
    {
        // SysNoahFacade.OnSingletonAwake also looks this name up when the handler is not on its
        // own object.
        const string GAMEOBJECT_NAME = "Noah";

        //--------------------------------------------------
        // GameObjectを探す
        //--------------------------------------------------
        GameObject gameObject = GameObject.Find( GAMEOBJECT_NAME );
        if (null == gameObject)
        {
            gameObject = new GameObject(GAMEOBJECT_NAME);
        }
        // Sharing this object's parent, rather than being its child, keeps the Noah object alive
        // when this initializer destroys its own GameObject at the end.
        gameObject.transform.parent = transform.parent;

        //--------------------------------------------------
        // ハンドラクラスをアタッチ
        //--------------------------------------------------
        System.Type type = System.Type.GetType( classNameHandler );
        // Each GetComponent check lets an existing Noah object keep its components instead of
        // receiving a second copy.
        Component com = gameObject.GetComponent(type);
        if (null == com)
        {
            com = gameObject.AddComponent( type );
        }

        //--------------------------------------------------
        // ファサードクラスをアタッチ
        //--------------------------------------------------
        type = System.Type.GetType( classNameFacade );
        com = gameObject.GetComponent(type);
        if (null == com)
        {
            com = gameObject.AddComponent( type );
        }

        //--------------------------------------------------
        // 初期化シーケンスクラスをアタッチ
        //--------------------------------------------------
        // 初期化シーケンスは~Facadeのあとでアタッチしないといけない
        type = System.Type.GetType( classNameInitSequence );
        com = gameObject.GetComponent(type);
        if (null == com)
        {
            com = gameObject.AddComponent( type );
        }

        //--------------------------------------------------
        // 自身を破棄
        //--------------------------------------------------
        Destroy(this.gameObject);
    }
}
