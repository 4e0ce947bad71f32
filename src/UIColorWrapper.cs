/*
 * Copies its public color field to the UIWidget on the same object every frame, in edit mode as
 * well, so the colour is edited and animated through this field.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent( typeof( UIWidget ) )]
public class UIColorWrapper : MonoBehaviour
{
    UIWidget mWidget;
    public Color color = Color.white;

    void Awake()
    {
        mWidget = GetComponent<UIWidget>();
    }

    void Update()
    {
        // Looks the widget up again whenever the cached reference is missing.
        if ( mWidget == null )
            mWidget = GetComponent<UIWidget>();

        if ( mWidget )
            mWidget.color = color;
    }
}
