/*
 * Runs the chest-opening reel. LoadReel fills a scrolling strip with three copies of the chest's
 * products and labels the single and ten-fold buttons. Spin or SpinCount then charges the price,
 * picks a weighted prize and reports the opening to Chests. A single spin animates the strip in
 * Update until the winning slot reaches the stop window, and only then grants and shows the prize.
 * A ten-fold spin grants all ten picks at once and hands them to the multi-win window. Update
 * reads the current chest every frame, so LoadReel must run before the window is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using I2.Loc;
using Tanks.Audio;
using Tanks.Utilities;

public class ChestReelWindow : MonoBehaviour
{
    /// <summary>
    /// Update only starts looking for the stop position once mLaps exceeds this. That means at
    /// least five item-width ticks, 2500 units at the default spacing, scroll by first.
    /// </summary>
    public const int REEL_LAPS_MAX = 4;
    /// <summary>
    /// Scroll speed in anchored units per second. ResetSpin restores it at each spin, and Update
    /// sets it to zero when the reel stops.
    /// </summary>
    public const float REEL_SPEED_MAX = 3500;
    /// <summary>
    /// Number of picks made by SpinCount, and the multiplier for the X10 button's price.
    /// </summary>
    public const int MULTISPIN_COUNT = 10;

    [SerializeField]
    private Animator mAnimator;
    [SerializeField]
    private GameObject mPlatinumBoughtPopup;
    [SerializeField]
    private ChestRewardWidget mChestRewardWidget;
    [SerializeField]
    private ChestBonusSlider mChestSlider;
    [SerializeField]
    private ChestMultiWinWindow mChestMultiWinWindow;
    [SerializeField]
    private CanvasGroup mCanvasGroup;
    [SerializeField]
    private RectTransform mScrollView;
    [SerializeField]
    private ChestReelItem mChestItemReference;
    [SerializeField]
    private Button mButtonBack;
    [SerializeField]
    private Button mSpinButton;
    [SerializeField]
    private Image mSpinButtonGlow;
    [SerializeField]
    private Text mSpinButtonText;
    [SerializeField]
    private Button mSpinButtonX10;
    [SerializeField]
    private Image mSpinButtonX10Glow;
    [SerializeField]
    private Text mSpinButtonX10Text;
    [SerializeField]
    private AudioClip mNoMoneySound;
    [SerializeField]
    private AudioClip mSpinStartSound;
    [SerializeField]
    private AudioClip mSpinSound;

    /// <summary>
    /// Set by SpoilItem. The index is 1-based and decides where Update stops the reel.
    /// </summary>
    private ChestReference mCurrentChestReference;
    private ChestProductPlacement mCurrentWinPrize;
    private int mCurrentWinPrizeIndex;

    private List<ChestReelItem> mReelItems = new List<ChestReelItem>();

    private float mReelSpeed;
    private float mReelSpeedRef;
    /// <summary>
    /// Half the width of one copy of the product list. The strip wraps back to -mCurrentSize once
    /// it passes +mCurrentSize.
    /// </summary>
    private float mCurrentSize;
    /// <summary>
    /// Spacing of one reel slot. Each slot's width of scroll counts one tick, and the stop target
    /// shifts by this much per prize index.
    /// </summary>
    private float mDeltaSize = 500;
    private float mLastPosition;
    /// <summary>
    /// Counts item-width ticks, not full passes over the strip.
    /// </summary>
    private int mLaps;
    private bool mSpinInProgress;

    private void OnEnable()
    {
        // The window starts transparent for the Appear animation. The bonus slider sits on its
        // second anchor while the window is open, and OnDisable moves it back.
        mCanvasGroup.alpha = 0;
        mAnimator.SetTrigger("Appear");
        mChestSlider.ChangeAncorTo2();
    }

    private void OnDisable()
    {
        mCanvasGroup.alpha = 0;
        mChestSlider.ChangeAncorTo1();
    }

    private void ClearReel()
    {
        // Destroys every spawned reel item so LoadReel can rebuild the strip for a new chest.
        foreach(ChestReelItem item in mReelItems)
        {
            Destroy(item.gameObject);
        }
        mReelItems.Clear();
    }

    public void LoadReel(ChestReference chest)
    {
        mCurrentChestReference = chest;
        ClearReel();
        List<ChestProductPlacement> products = mCurrentChestReference.GetProducts();
        GenerateProducts(products);
        // Depends only on the product count, so its place between the GenerateProducts calls
        // doesn't matter. For 5 products it is 5 * 500 / 2 = 1250.
        mCurrentSize = products.Count * mDeltaSize / 2;
        // The strip ends up holding three copies of the product list back to back.
        GenerateProducts(products);
        GenerateProducts(products);
        CurrencyOfferSerialize price = mCurrentChestReference.GetPrice();
        // Only the first cost of the price is used, both for these labels and for charging in
        // CheckBeforeSpin.
        CurrencyCost cost = price.GetCosts()[0];
        Currency currency = CurrencyBehaviour.Instance.GetCurency(cost.Type);
        string currencyName = ScriptLocalization.Get(currency.ToString()).ToUpper();
        mSpinButtonText.text = ScriptLocalization.Get("ChestOpen") + " - " + StringUtils.GetFormatedInt(cost.Cost) + " <color=" + Utilities.ColorToHex(currency.Color) + ">" + currencyName + "</color>";
        mSpinButtonX10Text.text = ScriptLocalization.Get("ChestOpen") + " <color=orange>X" + MULTISPIN_COUNT + "</color> - " + StringUtils.GetFormatedInt(cost.Cost * MULTISPIN_COUNT) + " <color=" + Utilities.ColorToHex(currency.Color) + ">" + currencyName + "</color>";
        // Both buttons are hidden when the chest disallows respins. Update separately decides
        // whether they can be pressed.
        mSpinButton.gameObject.SetActive(mCurrentChestReference.EnableRespin());
        mSpinButtonX10.gameObject.SetActive(mCurrentChestReference.EnableRespin());
    }

    private void GenerateProducts(List<ChestProductPlacement> products)
    {
        foreach (ChestProductPlacement placement in products)
        {
            // Each clone is parented without keeping its world position, so it follows the scroll
            // view's layout. It is activated only after LoadItem has filled it.
            GameObject newElement = Instantiate(mChestItemReference.gameObject, mScrollView.transform);
            newElement.transform.SetParent(mScrollView, false);
            ChestReelItem reelItem = newElement.GetComponent<ChestReelItem>();
            reelItem.LoadItem(placement);
            mReelItems.Add(reelItem);
            reelItem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the reel to its start position at full speed and clears the previous prize. Passing
    /// false leaves mSpinInProgress off, so Update does not animate, which SpinCount relies on.
    /// </summary>
    private void ResetSpin(bool startSpin = true)
    {
        mSpinInProgress = startSpin;
        mCurrentWinPrize = null;
        mCurrentWinPrizeIndex = 0;
        mLaps = 0;
        mScrollView.anchoredPosition = Vector2.zero;
        mReelSpeed = REEL_SPEED_MAX;
    }

    /// <summary>
    /// Charges count times the chest's first cost. A FREE currency always passes; otherwise the
    /// total must be positive and within the balance. On failure it plays the no-money sound and
    /// sends the player to that currency's screen (platinum only logs). It then closes the window
    /// and returns false, so the caller stops before any pick.
    /// </summary>
    private bool CheckBeforeSpin(int count = 1)
    {
        HidePrize();
        CurrencyBehaviour currencyBehaviour = CurrencyBehaviour.Instance;
        CurrencyOfferSerialize price = mCurrentChestReference.GetPrice();
        CurrencyCost cost = price.GetCosts()[0];
        Currency currency = currencyBehaviour.GetCurency(cost.Type);
        int totalCost = cost.Cost * count;
        long amount = currencyBehaviour.GetCurency(currency.Type).Value;
        // if totalCost of current items in 0 means the price is zero or price by Ads, then for sure the Currency always will be zero
        if ((totalCost > 0 && totalCost <= amount) || currency.Type == CurrencyType.FREE)
        {
            currencyBehaviour.GetCurency(currency.Type).SpendValue(totalCost);
        }
        else
        {
            UIAudioManager.Instance.PlayButtonEffect(mNoMoneySound, 1);
            if (currency.Type == CurrencyType.PLATINUM)
            {
                Debug.LogError("Platinum POPUP");
            }
            else
            {
                MainMenuUiTransferManager.Instance.TransferToCurrency(currency.Type);
            }
            Close();
            return false;
        }
        return true;
    }

    public void SpinCount()
    {
        // Ten independent picks are made and granted at once, without the reel. Each earned flag
        // is false when the product was already owned and compensation was paid instead.
        if (!CheckBeforeSpin(MULTISPIN_COUNT))
        {
            return;
        }
        ResetSpin(false);
        List<ChestProductPlacement> products = new List<ChestProductPlacement>();
        List<bool> earnings = new List<bool>();
        for (int i = 0; i < MULTISPIN_COUNT; i++)
        {
            ChestProductPlacement placement = SpoilItem();
            products.Add(placement);
            bool earned = Chests.Instance.EarnChestProductPlacement(placement, false);
            earnings.Add(earned);
        }
        mChestMultiWinWindow.gameObject.SetActive(true);
        mChestMultiWinWindow.LoadWin(products, earnings);
        HidePrize();
        // OnChestOpened receives the count, so a bonus-earning chest adds its bonus value ten
        // times in a single call.
        OnSpinEnded(MULTISPIN_COUNT);
    }

    /// <summary>
    /// Weighted pick: the chances are summed in list order until the sum passes a uniform draw in
    /// [0,1]. The index is 1-based. If the chances sum to no more than the draw, the last product
    /// is picked.
    /// </summary>
    private ChestProductPlacement SpoilItem()
    {
        // Example: with chances 0.5, 0.3, 0.2 and a draw of 0.6, the sums are 0.5 (diff -0.1) and
        // then 0.8 (diff 0.2). So the second product wins with index 2.
        float draw = UnityEngine.Random.Range(0.0f, 1.0f);
        float currentCount = 0;
        int index = 0;
        List<ChestProductPlacement> products = mCurrentChestReference.GetProducts();
        foreach (ChestProductPlacement placement in products)
        {
            index++;
            float chance = placement.GetChance();
            currentCount += chance;
            float diff = currentCount - draw;
            if (diff > 0 || index == products.Count)
            {
                mCurrentWinPrize = placement;
                mCurrentWinPrizeIndex = index;
                break;
            }
        }

        return mCurrentWinPrize;
    }

    /// <summary>
    /// The prize is picked up front but granted only when Update stops the reel and calls
    /// OnSpinCompleted. OnSpinEnded runs as the animation starts, so the timestamp and bonus are
    /// recorded before the reel stops.
    /// </summary>
    public void Spin()
    {
        if (!CheckBeforeSpin(1))
        {
            return;
        }
        ResetSpin(true);
        SpoilItem();
        OnSpinEnded();
    }

    private void OnSpinEnded(int count = 1)
    {
        Chests.Instance.OnChestOpened(mCurrentChestReference.GetName(), count);

        // The slider is found by type in the scene, not through mChestSlider.
        ChestBonusSlider slider = FindObjectOfType<ChestBonusSlider>();
        slider.OnBonusAdded();

        UIAudioManager.Instance.PlayButtonEffect(mSpinStartSound);
    }

    private void Update()
    {
        
        // The buttons stay locked during a spin and while the chest's timer or bonus requirement
        // blocks opening. X10 also needs the chest to allow it.
        bool interactable = !mSpinInProgress && mCurrentChestReference.PossibleToOpenNow();
        mSpinButton.interactable = interactable;
        mSpinButtonX10.interactable = interactable && mCurrentChestReference.EnableX10Spin();
        mButtonBack.interactable = !mSpinInProgress;
        // Glows are switched only when they differ from the button state, so SetActive is not
        // called every frame.
        if (mSpinButtonGlow.gameObject.activeSelf != mSpinButton.interactable)
        {
            mSpinButtonGlow.gameObject.SetActive(mSpinButton.interactable);
        }
        if (mSpinButtonX10Glow.gameObject.activeSelf != mSpinButtonX10.interactable)
        {
            mSpinButtonX10Glow.gameObject.SetActive(mSpinButtonX10.interactable);
        }
        
        // Escape is read even mid-spin, but OnBackButtonTriggered ignores it then.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonTriggered();
        }

        if (!mSpinInProgress)
        {
            return;
        }
        float step = mReelSpeed * Time.deltaTime;
        if (mLaps > REEL_LAPS_MAX)
        {
            int productsCount = mCurrentChestReference.GetProducts().Count;
            // Example: with 5 products and prize index 2, center = 1250 - 1000 = 250. The reel
            // stops once x - 250 lies strictly between 200 and 300, that is, x between 450 and
            // 550.
            float center = productsCount * mDeltaSize / 2 - mCurrentWinPrizeIndex * mDeltaSize;
            float dis = 10f;
            if (mScrollView.anchoredPosition.x - mDeltaSize / 2 > center - mDeltaSize / dis && mScrollView.anchoredPosition.x - mDeltaSize / 2 < center + mDeltaSize / dis)
            {
                // With speed already zero, the next check always passes, so the reel stops and the
                // prize is granted on the first frame inside the window.
                mReelSpeed = 0;
                if (mReelSpeed <= 0.2F)
                {
                    mSpinInProgress = false;
                    OnSpinCompleted();
                }
            }
        }
        // The step is still applied on the stopping frame, because it was taken before the speed
        // was cleared.
        mScrollView.anchoredPosition += Vector2.right * step;
        // Wrapping right to left makes the strip loop over its three copies.
        if (mScrollView.anchoredPosition.x > mCurrentSize)
        {
            mScrollView.anchoredPosition = new Vector2(-mCurrentSize, 0);
        }
        mLastPosition += step;
        // Each item-width scrolled plays a tick and advances mLaps. At 3500 units per second a
        // tick comes about every 0.14 s.
        if (mLastPosition > mDeltaSize)
        {
            UIAudioManager.Instance.PlayButtonEffect(mSpinSound, 0.4F);
            mLastPosition = 0;
            mLaps++;
        }
    }

    private void OnSpinCompleted()
    {
        // Grants the prize chosen at spin start. earned is false when it was already owned and
        // compensation was paid, and ShowPrize then displays that compensation.
        bool earned = Chests.Instance.EarnChestProductPlacement(mCurrentWinPrize);
        ShowPrize(mCurrentWinPrize, earned);
    }

    private void ShowPrize(ChestProductPlacement productPlacement, bool earned)
    {
        mChestRewardWidget.gameObject.SetActive(true);
        // LoadItem hides the compensation panel, so it must come before ShowCompensation. The
        // widget loads mCurrentWinPrize, while compensation comes from the argument;
        // OnSpinCompleted passes the same object for both.
        mChestRewardWidget.LoadItem(mCurrentWinPrize);
        if (!earned)
        {
            CurrencyOfferSerialize compensation = Chests.Instance.GetChestProduct(productPlacement.GetProductName()).GetCompensation();
            mChestRewardWidget.ShowCompensation(compensation);
        }
        mChestRewardWidget.Appear();
    }

    private void HidePrize()
    {
        mChestRewardWidget.Disappear();
    }

    public void Respin()
    {
        // Takes the same path as Spin, including a new charge.
        Spin();
    }

    public void OnBackButtonTriggered()
    {
        // Closing is refused while the multi-win window is open or the reel is still moving.
        if (mChestMultiWinWindow.gameObject.activeSelf)
        {
            return;
        }
        if (mSpinInProgress)
        {
            return;
        }
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
