/*
 * On Awake, builds one child UI image for each sprite in icons, parented under this object and
 * named icon plus its index.
 */
using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    GameObject icon;


    void Awake()
    {
        for (int i = 0; i < icons.Length; ++i)
        {
            // The field is overwritten on each pass, so after Awake it holds only the last icon
            // made.
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(gameObject.transform);
            icon.AddComponent<RectTransform> ();
            icon.AddComponent<UnityEngine.UI.Image>();
            icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[i];
        }
    }
    void Update()
    {

    }
}
