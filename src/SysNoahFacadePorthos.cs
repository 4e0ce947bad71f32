// このゲームのNoahファサード. アプリのキーと広告IDはツリーに無いので空.
public class SysNoahFacadePorthos : SysNoahFacade
{
    /// <summary>
    /// All four overrides return string.Empty and never null, so callers always get a non-null
    /// string.
    /// </summary>
    public override string Consumer_key { get { return string.Empty; } }
    public override string Secret_key { get { return string.Empty; } }
    public override string Action_id { get { return string.Empty; } }
    public override string GUID { get { return string.Empty; } }
}
