/*
 * Animated bar for one characteristic. Setup fixes the range, the display multiplier, the symbol
 * and the prefix, and starts the shown value at min. Each Update then moves that value towards the
 * target set by SetTargetValue. The range needs max greater than min, because both the step size
 * and the fill fraction are computed from max - min.
 */
using UnityEngine;
using UnityEngine.UI;
public class ParametricSlider : MonoBehaviour
{
    // The shown value crosses the whole min..max range in 1 / FILL_SPEED seconds.
    public const float FILL_SPEED = 2f;
    [SerializeField] private Image mIcon;
    [SerializeField] private Image mFill;
    [SerializeField] private Text mValueText;
    float mMin;
    float mMax;
    float mMultiply;
    string mSymbol;
    string mPrefix;
    float mValue;
    float mTargetValue;
    public void SetupCustomIcon(Sprite icon)
    {
        mIcon.sprite = icon;
    }
    public void Setup(string id, float min, float max, float multiply, string symbol, string prefix)
    {
        mMin = min;
        mMax = max;
        mMultiply = multiply;
        mSymbol = symbol;
        mPrefix = prefix;
        mValue = min;
    }
    public void SetTargetValue(float value)
    {
        mTargetValue = value;
    }
    void Update()
    {
        // The step is proportional to the range, so bars of any range take the same time to fill.
        // With a range of 0 to 10, each second moves the value up to 20 towards the target, and
        // MoveTowards never overshoots the target.
        mValue = Mathf.MoveTowards(mValue, mTargetValue, (mMax - mMin) * FILL_SPEED * Time.deltaTime);
        mFill.fillAmount = (mValue - mMin) / (mMax - mMin);
        // The format "0.##" keeps at most two decimals: a value of 0.125 with multiplier 100 and
        // symbol "%" shows as "12.5%".
        mValueText.text = mPrefix + (mValue * mMultiply).ToString("0.##") + mSymbol;
    }
}
