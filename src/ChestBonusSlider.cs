using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chest bonus out of ChestBonus.MAX_BONUS. It sits at its first anchor on the chests page and at
/// its second while the reel window is open.
/// </summary>
public class ChestBonusSlider : MonoBehaviour
{
    [SerializeField]
    private Image mFill;
    [SerializeField]
    private Text mValue;
    [SerializeField]
    private Vector3 mAncor1;
    [SerializeField]
    private Vector3 mAncor2;

    private void OnEnable()
    {
        OnBonusAdded();
    }

    public void OnBonusAdded()
    {
        int bonus = ChestBonus.Bonus();
        mFill.fillAmount = (float)bonus / ChestBonus.MAX_BONUS;
        mValue.text = bonus + "/" + ChestBonus.MAX_BONUS;
    }

    public void ChangeAncorTo1()
    {
        transform.localPosition = mAncor1;
    }

    public void ChangeAncorTo2()
    {
        transform.localPosition = mAncor2;
    }
}
