/*
 * Screen neuron that reacts to lifecycle messages. Initialise finds its parent dock and the "HUD"
 * dock. Activation loads the "Level_Ice" scene and shows the HUD, and deactivation loads "Main"
 * and hides it.
 */
using DeepThought;
using UnityEngine;

public class GameScreen : Neuron
{
    GUIScreenDock _dock;
    GUIScreenDock _hud;
    
    public GameScreen(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
    }
    
    public override void onMessage (Neuron messageItem, Neuron resultItem)
    {
        base.onMessage (messageItem, resultItem);
        
        string messageName = messageItem.getName();
        
        switch(messageName)
        {
            case INITIALISE_STRING:      Initialise(); break;
            case ACTIVATE_STRING:        LoadLevel("Level_Ice"); ActivateHUD(); break;
            case DEACTIVATE_STRING:      LoadLevel("Main"); DeactivateHUD(); break;      
            case TICK_STRING:            Update();     break;
        }
    }

    void Initialise()
    {
        // Requires the parent to be a GUIScreenDock; the next line reads _dock.active.
        _dock = getParent() as GUIScreenDock;

        _hud = Facades<GUILayoutFacade>.Instance.GetDock("HUD");

        // Covers a dock that is already active when initialisation happens.
        if(_dock.active)
            ActivateHUD();
    }

    void LoadLevel(string level)
    {
        // Skips reloading a scene that is already loaded, so repeated activation does not restart
        // the level.
        if(Application.loadedLevelName != level)
        {
            Debug.Log("Loading Level " + level);
            Application.LoadLevel(level);
        }
    }

    void ActivateHUD()
    {
        Debug.Log("Activating HUD");
        // The HUD dock can be missing from the layout; a warning replaces the null dereference.
        if(_hud == null)
        {
            Debug.LogWarning("HUD not found");
            return;
        }
        _hud.active = true;
    }
  
    void DeactivateHUD()
    {
        Debug.Log("Dectivating HUD");
        if(_hud == null)
        {
            Debug.LogWarning("HUD not found");
            return;
        }
        _hud.active = false;
    }

    void Update()
    {
    }
}
