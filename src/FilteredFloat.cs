/*
 * Eases a float toward each new target at a rate that does not depend on frame rate, with separate
 * factors for rising and falling.
 */
using UnityEngine;

public class FilteredFloat
{
    private float _RaiseStepFactor;
    private float _LowerStepFactor;
    private float _CurrentValue;

    public FilteredFloat(float i_RaiseStepFactor = 0.5f, float i_LowerStepFactor = 0.5f)
    {
        _CurrentValue = 0f;

        _RaiseStepFactor = i_RaiseStepFactor;
        _LowerStepFactor = i_LowerStepFactor;
    }

    public float CurrentValue
    {
        get { return _CurrentValue; }
        set { _CurrentValue = value; }
    }

    public void Reset()
    {
        _CurrentValue = 0f;
    }

    public float ToValue(float i_NewValue, float i_FrameTime)
    {
        float currentStepFactor = (i_NewValue < _CurrentValue ? _LowerStepFactor : _RaiseStepFactor);
        // The step factor works as a half-life in seconds. With factor 0.5 and frame time 0.5,
        // alpha is 1 − 0.5^1 = 0.5, closing half the gap. A factor of zero or less jumps straight
        // to the target.
        float currentAlphaPercentage = (currentStepFactor > 0 ? 1f - Mathf.Pow(0.5f, i_FrameTime / currentStepFactor) : 1);

        _CurrentValue += (i_NewValue - _CurrentValue) * currentAlphaPercentage;
        return _CurrentValue;
    }
}
