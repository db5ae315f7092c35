/*
 * Shared base for the game's NGUI windows and views. It supplies prefab loading from the Resources
 * GUI folder, reparenting that keeps an object's authored local transform, and null-tolerant
 * helpers that restyle a button's first child label or sliced sprite. Subclasses override the
 * empty Awake, Show and Hide hooks. They use the target field as the object they report back to
 * with SendMessage.
 */
using UnityEngine;

/// <summary>
/// Selreriaで使われるGUIの共通クラスで、コントローラーを実装する
/// コントローラーはシーン側からはこのクラスの実態で参照される
/// </summary>
[System.Serializable]
// シーン側で参照するプロパティの定義
public class SelreriaGUI : MonoBehaviour
{
	/// <summary>
	/// Object that derived windows notify with SendMessage; each subclass decides which messages it
	/// sends.
	/// </summary>
	public GameObject			target;
    
    public static UnityEngine.Object Load(string name)
    {
        // The name is resolved under a Resources/GUI folder, so "LockIcon" loads
        // Resources/GUI/LockIcon.
        return Resources.Load("GUI/" + name);
    }
    
    public static UnityEngine.Object Load(System.Type type)
    {
        // Type.ToString gives the full type name, namespace included, so the prefab must be named
        // exactly that.
        return Load(type.ToString());
    }
    
    /// <summary>
    /// Empty virtual hooks; subclasses override the ones they need.
    /// </summary>
    public virtual void Awake(){}
    public virtual void Show () { }
    public virtual void Hide () { }
    
    public static GameObject InstantiateToParent(GameObject parent, GameObject prefab)
    {
        return AddToParent(parent, Object.Instantiate(prefab) as GameObject);
    }
    
    public static GameObject AddToParent(GameObject parent, GameObject obj)
    {
        // Assigning transform.parent keeps the world pose and rewrites the local values, so the
        // local scale, rotation and position are saved first and restored afterwards to keep the
        // prefab's layout relative to the new parent.
        Vector3 localScale = obj.transform.localScale;
        Quaternion localRotation = obj.transform.localRotation;
        Vector3 localPosition = obj.transform.localPosition;
        obj.transform.parent = parent.transform;
        obj.transform.localScale = localScale;
        obj.transform.localRotation = localRotation;
        obj.transform.localPosition = localPosition;
        return obj;
    }
    
    /// <summary>
    /// ボタンをラベル付きにする
    /// </summary>
    public static void SetButtonLabel(GameObject button, string label)
    {
        // A null button is ignored, as in each helper below, so callers can pass unassigned slots.
        if(button==null) return;
        // Only the first UILabel found on the button or its children is changed; a missing label
        // is skipped.
        UILabel buttonLabel = button.GetComponentInChildren(typeof(UILabel)) as UILabel;
        if(buttonLabel)
            buttonLabel.text = label;
    }
    
    /// <summary>
    /// ボタンの背景を変える
    /// </summary>
    public static void SetButtonBackgound(GameObject button, string spriteName)
    {
        if(button==null) return;
        UISlicedSprite buttonSprite = button.GetComponentInChildren(typeof(UISlicedSprite)) as UISlicedSprite;
        if(buttonSprite)
            buttonSprite.spriteName = spriteName;
    }
    
    /// <summary>
    /// ボタンのラベルの色を変える
    /// </summary>
    public static void SetButtonLabelColor(GameObject button, Color color)
    {
        if(button==null) return;
        UILabel buttonLabel = button.GetComponentInChildren(typeof(UILabel)) as UILabel;
        if(buttonLabel)
            buttonLabel.color = color;
    }
    
    public static void SetButtonColor(GameObject button, Color color)
    {
        if(button==null) return;
        UISlicedSprite buttonSprite = button.GetComponentInChildren(typeof(UISlicedSprite)) as UISlicedSprite;
        if(buttonSprite)
            buttonSprite.color = color;
    }
}
