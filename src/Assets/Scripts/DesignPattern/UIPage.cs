/*
 * Base for full-screen pages. OpenPage puts the page above its siblings and moves it to the
 * origin. ClosePage hides it by pushing it 3000 units up. IsOpenPage tracks which of the two was
 * called last. DoClose is a click handler for AddOnClick: it plays the button sound and then
 * closes. The static Instance has a public setter and is not assigned here.
 */
using UnityEngine;

public class UIPage<T> : MonoBehaviour where T : UIPage<T>
{
    public static T Instance { get; set; }

    [SerializeField]
    protected RectTransform RectTransformPage;
    [SerializeField]
    protected GameObject GameObjectButtonClose;

    public bool IsOpenPage { get; protected set; }

    public virtual void OpenPage()
    {
        RectTransformPage.SetAsLastSibling();
        RectTransformPage.anchoredPosition = Vector2.zero;
        IsOpenPage = true;
    }

    public virtual void ClosePage()
    {
        RectTransformPage.anchoredPosition = Vector2.up * 3000;
        IsOpenPage = false;
    }

    protected void AddOnClick(GameObject gameObjectButton, EventTriggerListener.VoidDelegate voidDelegate)
    {
        EventTriggerListener.Get(gameObjectButton).onClick += voidDelegate;
    }

    protected void DoClose(GameObject gameObjectClick)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Button);
        ClosePage();
    }
}
