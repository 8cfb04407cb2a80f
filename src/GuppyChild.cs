/*
 * Drives the value widget beside a menu option: a checkbox flipped through an Animator bool, a
 * selector that cycles through display strings or screen resolutions, or a numeric slider whose
 * displayed text is its value. The owning GuppyOption calls HandleSelection on accept and
 * IncrementSlider on horizontal input. Update mirrors the parent's enabled state, and for sliders
 * with mixers it pushes the level to the mixers and to PlayerPrefs every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;

public class GuppyChild : GuppyObject
{
    public GuppyChildType type;
    
    public GuppyOption parent;
    
    private Animator animator;
    
    private Image image;
    private Text text;
    
    public List<UnityEvent> onValueSelect;
    
    
    //used for Selectors
    public List<string> displayValues;
    public int displayIndex;
    public bool isResolutionSelector;
    public string playerPrefsName;
    private List<Resolution> resolutions;
    private int resolutionsIndex;
    
    //used for checkboxes
    public UnityEvent checkBoxSelected;
    public UnityEvent checkBoxUnselected;
    
    //used for sliders
    public UnityEvent onFocus;
    public UnityEvent offFocus;
    public int sliderMin;
    public int sliderMax = 100;
    private bool adjustingSlider;
    private int sliderValue;
    public List<AudioMixer> mixers;
    public AudioSource sound;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }
    
    private void Start()
    {
        // Starts at the last entry so the first selection wraps to index 0; until then the text
        // shows the current screen size rather than an entry from this list.
        resolutions = new List<Resolution>(Screen.resolutions);
        resolutionsIndex = resolutions.Count - 1;
        
        if(type == GuppyChildType.Selector && isResolutionSelector)
        {
            text.text = Screen.width + " x " + Screen.height;
        }

        if(type == GuppyChildType.Slider && playerPrefsName.Length > 0)
        {
            // GetString gives an empty string for a missing key, so a slider never saved before
            // starts at sliderMax and stores it.
            if(PlayerPrefs.GetString(playerPrefsName).Length == 0)
            {
                PlayerPrefs.SetString(playerPrefsName, sliderMax.ToString());
                text.text = sliderMax.ToString();
            } else {
                text.text = PlayerPrefs.GetString(playerPrefsName);
            }
            
        }
    }

    public void SetText(string text)
    {
        if(this.text == null) this.text = GetComponent<Text>();
        
        this.text.text = text;
    }
    
    public void HideChild()
    {
        if(text)
        {
            // Only alpha changes; the components stay enabled, unlike Update, which switches them
            // on and off.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        }
        if(image)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        }
    }
    
    public void ShowChild()
    {
        if(text)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        }
        if(image)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        }
    }

    public void SetDefaultToggle(bool x)
    {
        if(animator == null) animator = GetComponent<Animator>();

        // Sets the checkbox state directly without invoking checkBoxSelected or
        // checkBoxUnselected.
        animator.SetBool("isSelected", x);
    }
    
    public void SetDefaultSelect(int index)
    {
        if(text == null) text = GetComponent<Text>();

        // Neither this nor the Text change writes to PlayerPrefs; only HandleSelection saves a
        // selector's index.
        displayIndex = index;
        text.text = displayValues[index];
    }

    public void HandleSelection()
    {
        adjustingSlider = false;
        if(type == GuppyChildType.Toggle)
        {
            HandleCheckbox();
        } 
        else if(type == GuppyChildType.Selector)
        {
            if(isResolutionSelector)
            {
                // Wraps to 0 after the last resolution, and the chosen size is applied at once
                // with the current fullscreen setting.
                if(resolutionsIndex < resolutions.Count -1)
                {
                    resolutionsIndex ++;
                } else 
                {
                        resolutionsIndex = 0;
                }
                var resolution = resolutions[resolutionsIndex];
                text.text = resolution.width + " x " + resolution.height;
                Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
            } else if (displayValues.Count > 0)
            {
                    if(displayIndex < displayValues.Count - 1)
                    {
                        displayIndex++;
                    } else
                    {
                        displayIndex = 0;
                    }
                    text.text = displayValues[displayIndex];
                    // Selectors save an int index, whereas sliders save their text as a string
                    // under playerPrefsName.
                    if(playerPrefsName.Length > 0)
                    {
                        PlayerPrefs.SetInt(playerPrefsName, displayIndex);
                    }
            }
        } else if(type == GuppyChildType.Slider )
        {
            adjustingSlider = true;
        }
    }

    public void IncrementSlider(int i)
    {
        // The displayed text is the slider's only stored value; for example text "98" with i = 5
        // and sliderMax 100 gives 103, clamped to 100.
        int val = (int.Parse(text.text) + i);
        
        if(val > sliderMax)
        {
            val = sliderMax;
        } else if (val < sliderMin)
        {
            val = sliderMin;
        }
        text.text = "" + val;
    }

    private void HandleCheckbox()
    {
        // The bool is flipped first, so the event invoked matches the new state.
        animator.SetBool("isSelected", !animator.GetBool("isSelected"));
        if(animator.GetBool("isSelected"))
        {
            checkBoxSelected.Invoke();
        } else 
        {
            checkBoxUnselected.Invoke();
        }
    }

    public Image GetImage()
    {
        if(image == null) image = GetComponent<Image>();
        return image;
    }
    
    public void PlaySound()
    {
        // The checks keep a playing clip from restarting and avoid stopping an idle source.
        if(!sound.isPlaying) sound.Play();
    }

    public void StopPlayingSound()
    {
        if(sound.isPlaying) sound.Stop();
    }

    public void UpdateMixerLevels()
    {
        // Maps 0..100 to linear gain and then to decibels: 50 gives 0.5 and 20·log10(0.5) ≈ -6 dB,
        // and 100 gives 0 dB; zero becomes 0.0001, or -80 dB, because log10(0) is negative
        // infinity.
        var linearValue = float.Parse(text.text) / 100;
        if(linearValue == 0) linearValue = 0.0001f;
        var dBValue = Mathf.Log10(linearValue) * 20;
        foreach(var mixer in mixers)
        {
            // Every mixer gets the same level on its parameter named "MusicVol".
            mixer.SetFloat("MusicVol", dBValue);
        }

        PlayerPrefs.SetString(playerPrefsName, text.text);
    }

    private void Update()
    {
        if(type == GuppyChildType.Toggle)
        {
            // Checkboxes show through their Image, every other type through its Text, following
            // the parent option's enabled flag.
            image.enabled = parent.isEnabled;
        } else 
        {
            text.enabled = parent.isEnabled;
        }
        
        if(type == GuppyChildType.Slider && mixers.Count > 0)
        {
            UpdateMixerLevels();
        }
    }
}
