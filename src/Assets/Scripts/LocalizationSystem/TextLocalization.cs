using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour
{
    [SerializeField]
    private Text TextThis;
    [SerializeField]
    private int ID;

    /// <summary>
    /// Registers first so later language changes reach this label, then shows the current text at
    /// once.
    /// </summary>
    private void Awake()
    {
        SingletonTable<LocalizationTable, LocalizationData>.Instance.AddTextLocalization(this);
        SetLocalization();
    }

    public void SetLocalization(int id)
    {
        ID = id;
        SetLocalization();
    }

    public void SetLocalization()
    {
        // ID 0 means no entry, so the Text keeps whatever it already shows.
        if (ID != 0)
        {
            TextThis.text = SingletonTable<LocalizationTable, LocalizationData>.Instance.LocalizationText(ID);
        }
    }
}
