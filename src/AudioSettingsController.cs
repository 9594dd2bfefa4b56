/*
 * Maps two UI sliders onto two exposed AudioMixer parameters, turning each linear slider position
 * into decibels. Start wires both sliders to SetGroupVolume and then applies their current values
 * once, so the mixer matches the sliders before any user input.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioSettingsController : MonoBehaviour
{
    [Header("Audio Components")]
    [SerializeField] private AudioMixer mainMixer;

    [Header("Mixer Parameter Names")]
    [SerializeField] private string firstParamName = "GeneralSound";
    [SerializeField] private string secondParamName = "UISound";

    [Header("UI Sliders")]
    [SerializeField] private Slider firstGroupSlider;
    [SerializeField] private Slider secondGroupSlider;

    private void Start()
    {
        firstGroupSlider.onValueChanged.AddListener((c) => SetGroupVolume(firstParamName, firstGroupSlider.value));
        secondGroupSlider.onValueChanged.AddListener((c) => SetGroupVolume(secondParamName, secondGroupSlider.value));

        SetGroupVolume(firstParamName, firstGroupSlider.value);
        SetGroupVolume(secondParamName, secondGroupSlider.value);
    }

    /// <summary>
    /// The 0.0001 floor gives the quietest slider position log10 = -4, or -80 dB. A slider at 0.5
    /// gives 20 × -0.301 ≈ -6 dB, and 1 gives 0 dB.
    /// </summary>
    private void SetGroupVolume(string parameterName, float sliderValue)
    {
        // Проверяем, чтобы не было log10(0), так как это вернет -Infinity
        float clampedValue = Mathf.Clamp(sliderValue, 0.0001f, 1f);
        
        // UI Slider: 0.0 ... 1.0
        // AudioMixer: -80dB ... 0dB

        float dB = Mathf.Log10(clampedValue) * 20;
        
        mainMixer.SetFloat(parameterName, dB);
    }
}
