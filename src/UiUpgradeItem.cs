/*
 * One row of the upgrade list. LoadItem stores the base item and one of its upgrades, sets the
 * icon and rarity-coloured background, and shows a required-level badge for earned-money upgrades
 * the player has not reached and has not bought. UpdateItem refreshes the installed mark and the
 * new-marker from the saved purchase state, while the list controller sets the selected and
 * blocked marks. Fading is split between SetTargetAlpha, which StartAppear calls after a delay,
 * and Update, which moves the alpha toward that target every frame.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
public class UiUpgradeItem : MonoBehaviour
{
    /// <summary>
    /// Alpha change per second: a full fade from 0 to 1 takes 0.25 s.
    /// </summary>
    public const float APPEAR_SPEED = 4f;
    [SerializeField] private CanvasGroup CanvasGroup;
    [SerializeField] Image Bacground;
    [SerializeField] Image Icon;
    [SerializeField] Image Installed;
    [SerializeField] Image Selected;
    [SerializeField] Image Blocked;
    [SerializeField] ItemNewMarker New;
    [SerializeField] Text CountText;
    [SerializeField] RectTransform LevelRect;
    [SerializeField] Image LevelIcon;
    [SerializeField] Text LevelText;
    [SerializeField] CurrencyUiPrice Price;
    ICustomizationItems sourceItemReference;
    ICustomizationItems currentItemReference;
    /// <summary>
    /// Defaults to 0, so a row fades out unless SetTargetAlpha or OnDisable raises it.
    /// </summary>
    float TargetAlpha;
    public void LoadItem(ICustomizationItems sourceItem, ICustomizationItems upgradeItem)
    {
        sourceItemReference = sourceItem;
        currentItemReference = upgradeItem;
        Icon.sprite = currentItemReference.GetIcon();
        Color color = ItemRarityMethods.GetColor(currentItemReference.GetRarity());
        Bacground.color = color;
        CurrencyOfferSerialize offer = currentItemReference.GetOffer();
        int levelMagnitude = offer.GetLevelMagnitude();
        int playerLevel = ShopUtilities.GetPlayerLevel();
        bool isBought = Upgrades.IsBought(sourceItem.GetId(), upgradeItem.GetId());
        // Example: required level 10, player level 7, cost type EarnedMoney, not bought, so the
        // badge shows. Any other cost type, or a bought upgrade, hides it.
        bool isDisplayRequiredLevel = levelMagnitude > 0 && playerLevel < levelMagnitude && offer._costType == ItemCostType.EarnedMoney && !isBought;
        LevelRect.gameObject.SetActive(isDisplayRequiredLevel);
        if (isDisplayRequiredLevel)
        {
            LevelIcon.sprite = ShopUtilities.GetPlayerLevelRankIcon(levelMagnitude);
            LevelText.text = levelMagnitude.ToString();
            LevelText.color = playerLevel < levelMagnitude ? Color.red : Color.white;
        }
        UpdateItem();
    }
    void Update()
    {
        // MoveTowards never overshoots, so the alpha lands exactly on the target. At 60 fps each
        // step is about 0.067.
        float speed = APPEAR_SPEED * Time.deltaTime;
        CanvasGroup.alpha = Mathf.MoveTowards(CanvasGroup.alpha, TargetAlpha, speed);
    }
    public ICustomizationItems GetSourceItem()
    {
        return sourceItemReference;
    }
    public ICustomizationItems GetItem()
    {
        return currentItemReference;
    }
    public void UpdateItem()
    {
        if (currentItemReference == null)
        {
            return;
        }
        // Ownership is read from the saved purchase key, so purchases recorded by Upgrades show
        // here after the next refresh.
        bool isBought = Upgrades.IsBought(sourceItemReference.GetId(), currentItemReference.GetId());
        CountText.gameObject.SetActive(false);
        Price.gameObject.SetActive(false);
        Installed.gameObject.SetActive(isBought);
        // The new-marker appears only for upgrades that can be unlocked and are not yet bought.
        New.Show(currentItemReference.CanBeUnlocked() && !isBought);
    }
    public void MarkSelected(bool state)
    {
        Selected.gameObject.SetActive(state);
        // Selecting a row force-hides its new-marker for good. Deselecting does not undo it.
        if (state)
            New.SetForceHide(true);
    }
    public void MarkBlocked(bool state)
    {
        Blocked.gameObject.SetActive(state);
    }
    public void OnTrigger()
    {
        Upgrades.Instance.PreviewOrInstallItem(this);
    }
    public void StartAppear(float delay = 0f)
    {
        // The fade restarts from 0. The coroutine sets the target to 1 after delay seconds.
        CanvasGroup.alpha = 0;
        StartCoroutine(Appear(delay));
    }
    IEnumerator Appear(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetTargetAlpha();
    }
    public void SetTargetAlpha(float target = 1f)
    {
        TargetAlpha = target;
    }
    private void OnDisable()
    {
        // Only the target is reset to fully visible. The current alpha keeps its value until
        // Update runs again.
        TargetAlpha = 1;
    }
}
