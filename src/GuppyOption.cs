/*
 * A single entry in a GuppyCursor menu. Accepting it runs eventsOnSelect and then loads a scene,
 * opens another cursor menu, or passes the press to its GuppyChild. A rebindable entry also starts
 * listening for a new binding of bindingType for the action named actionName, pausing the parent
 * cursor until the handlers report the outcome. Update refreshes the shown binding name from the
 * CromeActions each frame when not listening. For sliders, it feeds horizontal input to the child
 * while this option is under the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using InControl;

public class GuppyOption : GuppyObject
{
    public GuppyCursor parentCursor;

    //SceneSwitching
    public string sceneToSwitchTo = string.Empty;
    public float forceWait;

    //Events
    public UnityEvent eventsOnSelect;

    //Cursor
    public RectTransform panel;


    //Activations
    public GuppyCursor menuToEnable;
    private Text text;
    public GuppyChild guppyChild;

    public bool isRebindableControl;
    public BindingSourceType bindingType;
    public string actionName;

    public bool isSlider;
    public Text tooltip;
    private bool isListeningForInput;

    private PlayerAction rebindableAction;
    private BindingSource currentBinding;
    private string savedBindings;

    private CromeActions cromeActions;

    public GuppyOption()
    {
        isEnabled = false;
    }

    private void Start()
    {
        text = GetComponent<Text>();
        if(isRebindableControl)
        {
           cromeActions = FindObjectOfType<Title>().GetComponent<CromeController>().GetCromeActions();
        }
    }

    public void HideOption()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        if(guppyChild)
        {
            guppyChild.HideChild();
        }
    }

    public void ShowOption()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        if(guppyChild)
        {
            guppyChild.ShowChild();
        }
    }

    IEnumerator LoadScene()
    {
        if(forceWait > 0)
        {
            // Either way the scene loads in a later frame; forceWait only adds a delay before it.
            yield return new WaitForSeconds(forceWait);
            SceneManager.LoadScene(sceneToSwitchTo);
            yield break;
        }
        
        yield return new WaitForSeconds(0);
        SceneManager.LoadScene(sceneToSwitchTo);
    }

    public override void ActivateGuppyOption()
    {
        eventsOnSelect.Invoke();
        // Only one of these three branches runs, in this order of priority.
        if(sceneToSwitchTo.Length > 0)
        {
            // The coroutine is started by name, so the string must match the method; the cursor is
            // disabled at once so no more input reaches it while the scene waits to load.
            StartCoroutine("LoadScene");

            parentCursor.DisableGuppyObject();
        }
        else if(menuToEnable)
        {
            menuToEnable.EnableGuppyObject();
            parentCursor.DisableGuppyObject();
        } else if(guppyChild)
        {
            guppyChild.HandleSelection();
        }


        if(isRebindableControl)
        {
            // Both values come from Update's scan; currentBinding stays null if no binding of
            // bindingType has been found, and the new binding is then added.
            savedBindings = cromeActions.Save();
            rebindableAction.ListenForBindingReplacing(currentBinding);
            guppyChild.SetText("_____");
            tooltip.text = string.Empty;
            isListeningForInput = true;
            // Pausing halts the cursor's input timer, which HandleSelect resets right after this
            // returns, so the key pressed next cannot also move or select in the menu.
            parentCursor.PauseInput();
            
            // These handlers are set on the shared ListenOptions, so each activation replaces
            // whatever handlers an earlier option set.
            cromeActions.ListenOptions.OnBindingAdded = (action, binding) => {
                // A binding from another source type is refused for this slot: the bindings go
                // back to what they were before listening, and listening stops.
                if(bindingType == binding.BindingSourceType)
                {
                    Debug.Log("[NEW BINDING ADDED FOR] " + action.Name + " - " + binding.Name);
                    guppyChild.SetText(binding.Name);
                    tooltip.text = string.Empty;
                    
                    savedBindings = cromeActions.Save();
                    // The full binding set is saved to PlayerPrefs under "CromeBindings" after
                    // every accepted binding.
                    PlayerPrefs.SetString("CromeBindings", savedBindings);
                } else 
                {
                    cromeActions.Load(savedBindings);
                    rebindableAction.StopListeningForBinding();
                    tooltip.text = "Unable to set " + binding.BindingSourceType + " as " + bindingType.ToString();
                }

                parentCursor.UnPauseInput();
                isListeningForInput = false;
                
            };

            cromeActions.ListenOptions.OnBindingRejected = (action, binding, bindingRejectionType) => {
                Debug.Log("[BINDING REJECTED FOR] " + action.Name + " - " + binding.Name + " - " + bindingRejectionType);
                // An empty binding name gets a generic message instead of naming the key.
                if(binding.Name.Length > 0)
                {
                    tooltip.text = "'" + binding.Name + "' is already bound to another action.";
                } else 
                {
                    tooltip.text = "Error mapping that binding.";
                }
                rebindableAction.StopListeningForBinding();


                parentCursor.UnPauseInput();
                isListeningForInput = false;
            };
        }
        
    }

    public void TestFunction()
    {
        Debug.Log("This was a test of the TestFunction.");
    }

    private void Update()
    {
        text.enabled = isEnabled;

        // Retried every frame until a Title object exists in the scene.
        if(cromeActions == null )
        {
            var title = FindObjectOfType<Title>();
            if(title)
            {
                cromeActions = FindObjectOfType<Title>().GetComponent<CromeController>().GetCromeActions();
            }
        }

        if(isRebindableControl && cromeActions != null) 
        {
            // Skipped while listening so the "_____" placeholder is not overwritten by the old
            // binding's name.
            if(!isListeningForInput)
            {
                foreach(var action in cromeActions.Actions)
                {
                    if(actionName == action.Name)
                    {
                        rebindableAction = action;
                        foreach(var binding in action.Bindings)
                        {
                            // If the action holds several bindings of bindingType, the last one
                            // found is kept and shown.
                            if(bindingType == binding.BindingSourceType)
                            {
                                currentBinding = binding;
                                guppyChild.SetText(binding.Name);
                            }
                        }
                    }
                }
            }
            
        }

        if (isSlider)
        {
            // Focus means this option is the one at the cursor's selection while the cursor
            // component is enabled; onFocus or offFocus is invoked every frame, not just on
            // change.
            if(text != null && text.enabled && parentCursor.enabled && parentCursor.options[parentCursor.selection] == this)
            {
                guppyChild.onFocus.Invoke();
                // Not gated by the input timer, so a fully held axis changes the value every frame
                // by the rounded axis value, e.g. 1 gives +1.
                if(parentCursor.PlayerHorizontal() >= 1f || parentCursor.PlayerHorizontal() <= -1f)
                {
                    guppyChild.IncrementSlider(System.Convert.ToInt32(parentCursor.PlayerHorizontal()));
                }
            } else 
            {
                guppyChild.offFocus.Invoke();
            }
        }

    }
   
}
