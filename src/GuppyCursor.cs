/*
 * Moves a selection highlight over a vertical list of GuppyOption entries, reading the vertical
 * axis and accept button through the GuppyMenuController found among its parents. Each input that
 * acts clears inputReady and restarts the timer from GuppyObject, so a held push moves one step
 * per inputReadyTimer interval. Every frame it copies its own isEnabled to its options and their
 * children. In scrollable mode it rotates the options list under a fixed cursor and shows only a
 * window of visibleOptions entries. PauseInput halts the timer, so a paused cursor ignores input
 * until UnPauseInput.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using InControl;

public class GuppyCursor : GuppyObject
{
   public RectTransform parent;
   public bool resetSelectionOnEnable;
   public List<GuppyOption> options;
   public List<GuppyChild> optionChildren;
   public int selection;
   public bool scrollable;
   public int visibleOptions = 4;
   
   public UnityEvent onMove;
      
   private Vector3 defaultPosition;
   private Image image;

   private GuppyCursor()
   {
       isEnabled = false;
       inputReady = false;
       inputReadyTimer = 0.2f;
   }

   private void Start()
   {
       GetGuppyMenuController();
       image = GetComponent<Image>();
       SetCursorPosition();
       // Stored so that EnableGuppyObject can return a scrolled parent panel to where it began.
       if(parent) defaultPosition = parent.position;
   }

   public override void EnableGuppyObject()
   {
       base.EnableGuppyObject();
       if(resetSelectionOnEnable)
       {
            selection = 0;
            SetCursorPosition();
            if(parent) parent.position = defaultPosition;
       }
       gameObject.SetActive(true);
   }

   public override void DisableGuppyObject()
   {
       // Options are disabled first, and the inactive GameObject then stops this cursor's Update
       // from running.
       options.ForEach(option => {
           option.DisableGuppyObject();
       });
       isEnabled = false;
       inputReady = false;
       gameObject.SetActive(false);
   }

   public void PauseInput()
   {
       isPaused = true;
   }

   public void UnPauseInput()
   {
       isPaused = false;
   }

   private void SetCursorPosition()
   {
        // The cursor sits on the selected option's panel; moving it also updates which tooltip is
        // shown.
        transform.position = options[selection].panel.position;
        HandleToolTips();
   }

    private void HandleToolTips()
    {
        options.ForEach(option =>{
            // Every tooltip is hidden before the selected one is shown, so at most one is visible.
            if(option.tooltip) option.tooltip.enabled = false;
        });

        if(options[selection].tooltip != null)
        {
            options[selection].tooltip.enabled = true;
        }
    }

   private void Update()
   {
        image.enabled = isEnabled;
        if(isEnabled)
        {
            if(inputReady)
            {
                HandleSelect();
                HandleMove();
            }
            // Called here because declaring Update in this class stops GuppyObject's Update from
            // running for this component.
            HandleInputReadyReset();
        }
        HandleOptionsAndOptionChildren();
   }

   private void HandleOptionsAndOptionChildren()
    {
        options.ForEach(option => {
            option.isEnabled = isEnabled;
        });

        optionChildren.ForEach(optionChild => {
            optionChild.isEnabled = isEnabled;
        });

        if(scrollable)
        {
            options.ForEach(option => {
                option.HideOption();
            });

            // Shows visibleOptions entries beginning one above the selection, or at the selection
            // when it is 0: with selection 2 and visibleOptions 4, indices 1 to 4 are shown, cut
            // off at the list's end.
            int start = selection - 1 <= -1 ? selection : selection - 1;
            for(int i = start; (i < start + visibleOptions) && i < options.Count; i++)
            {
                
                options[i].ShowOption();
            }
        }
    }

   private void HandleMove()
   {
        var move = PlayerVertical();
        if(move > 0.2f)
        {
            HandleShiftSelectionUp();
            inputReady = false;
            StartInputReadyReset();
            onMove.Invoke();
        }
        else if(move < -0.2f)
        {
            HandleShiftSelectionDown();
            inputReady = false;
            StartInputReadyReset();
            onMove.Invoke();
        }
   }

    private void HandleShiftSelectionUp()
    {
        if(scrollable)
        {
            // Rotates instead of moving the cursor: each option takes the position of the next
            // slot, and the last one moves to the first slot, so [A,B,C] becomes [C,A,B] and the
            // entry before the selected one comes under the cursor.
            List<GuppyOption> newOptionsList = new List<GuppyOption>();
            Vector3 position = options[0].transform.position;
            options.ForEach(option => {
               newOptionsList.Add(option); 
            });
            for(int i = 0; i < options.Count; i++)
            {
                if( i + 1 < options.Count)
                {
                    newOptionsList[i].transform.position = options[i + 1].transform.position;
                }
            }
            
            newOptionsList.Remove(newOptionsList[options.Count - 1]);
            newOptionsList.Insert(0, options[options.Count - 1]);
            newOptionsList[0].transform.position = position;

            options = newOptionsList;

        } else 
        {
            HandleMoveSelectionUp();
        }
        SetCursorPosition();
        
    }

    private void HandleMoveSelectionUp()
    {
        // Non-scrollable movement wraps from the first option to the last, and
        // HandleMoveSelectionDown wraps the other way.
        if(selection == 0)
        {
            selection = options.Count - 1;
        } 
        else 
        {
            selection--;
        }
    }

    private void HandleShiftSelectionDown()
    {
        if(scrollable)
        {
            // Opposite rotation: each option takes the previous slot's position and the first goes
            // to the last slot, so [A,B,C] becomes [B,C,A].
            List<GuppyOption> newOptionsList = new List<GuppyOption>();
            Vector3 position = options[options.Count - 1].transform.position;
            options.ForEach(option => {
               newOptionsList.Add(option); 
            });
            for(int i = options.Count - 1; i >= 0; i--)
            {
                if( i - 1 >= 0)
                {
                    newOptionsList[i].transform.position = options[i - 1].transform.position;
                }
            }
            
            newOptionsList.Remove(newOptionsList[0]);
            newOptionsList.Add(options[0]);
            newOptionsList[newOptionsList.Count - 1].transform.position = position;
            
            options = newOptionsList;

        } else 
        {
            HandleMoveSelectionDown();
        }
        SetCursorPosition();
        
    }

    private void HandleMoveSelectionDown()
    {
        if(selection == options.Count - 1)
        {
            selection = 0;
        } 
        else 
        {
            selection++;
        }
    }
   
   private void HandleSelect()
   {
       if(PlayerPressedAccept())
        {
            // The option's own action runs first; the timer restart then keeps the same press from
            // acting again straight away.
            options[selection].ActivateGuppyOption();
            inputReady = false;
            StartInputReadyReset();
        }
   }
}
