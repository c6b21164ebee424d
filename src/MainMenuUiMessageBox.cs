/*
 * Runs the main menu's modal box, reachable through the static Instance that the most recent Awake
 * sets. A show call stores the OK and Cancel callbacks and activates the box. OnOk and OnCancel
 * both go through Close, which hides the box and any item preview before it runs the chosen
 * callback. The item preview is opened separately from the box, but Close hides it as well.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class MainMenuUiMessageBox : MonoBehaviour
{
    public static MainMenuUiMessageBox Instance;
    [SerializeField] private GameObject mBox;
    [SerializeField] private Text mTitle;
    [SerializeField] private Text mText;
    [SerializeField] private GameObject mExchange;
    [SerializeField] private Text mExchangeValue;
    [SerializeField] private Image mExchangeCurrency;
    [SerializeField] private ItemPreview mItemPreview;
    UnityAction mOnOk;
    UnityAction mOnCancel;
    private void Awake()
    {
        Instance = this;
    }
    // The last bool is kept as the callers pass it; none of them shows what it is for.
    public void ShowMessageBox(string title, string text, MainMenuUiMessageBoxType type, UnityAction onOk, UnityAction onCancel, bool flag)
    {
        mTitle.text = title;
        mText.text = text;
        mOnOk = onOk;
        mOnCancel = onCancel;
        // The exchange row is hidden here, so a plain message never shows a value left from an
        // earlier exchange box.
        mExchange.SetActive(false);
        mBox.SetActive(true);
    }
    public void ShowExchangeBox(string title, string text, int value, CurrencyType type, UnityAction onOk, UnityAction onCancel, bool flag)
    {
        // This call must come first because ShowMessageBox hides the exchange row; the lines after
        // it fill the row and show it again. The currency type must be in CurrencyBehaviour's
        // list, otherwise GetCurency gives null here.
        ShowMessageBox(title, text, MainMenuUiMessageBoxType.Message, onOk, onCancel, flag);
        mExchangeValue.text = value.ToString();
        mExchangeCurrency.sprite = CurrencyBehaviour.Instance.GetCurency(type).Icon;
        mExchange.SetActive(true);
    }
    public void ShowItemPreview(ICustomizationItems item)
    {
        mItemPreview.gameObject.SetActive(true);
        mItemPreview.PreviewItem(item);
    }
    public void OnOk()
    {
        Close(mOnOk);
    }
    public void OnCancel()
    {
        Close(mOnCancel);
    }
    // Closes first, so a callback may open the box again.
    void Close(UnityAction action)
    {
        mBox.SetActive(false);
        mItemPreview.gameObject.SetActive(false);
        // Callbacks are cleared before one runs, so a second click on OK or Cancel only hides the
        // box again.
        mOnOk = null;
        mOnCancel = null;
        if (action != null)
        {
            action();
        }
    }
}
