/*
 * Builds and maintains an achievements list inside a GUIScreenDock. On the initialise message it
 * takes its parent as the dock, clones the "AchievementLoader" template once for each entry of
 * Achievement.All, names each clone after the achievement key and stacks the clones vertically.
 * Completion and update messages look up the achievement by the name carried in the message. They
 * then fetch the row whose name is that key and rewrite its percentage, unlock icon and
 * sub-requirement labels. Initialise must run before those messages, because _dock is only
 * assigned there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DeepThought;
using Windows;

public class AchievementUI : Neuron
{

    /// <summary>
    /// Parent dock; rows are created under it and later found in it by achievement key.
    /// </summary>
    GUIScreenDock _dock;
    /// <summary>
    /// Template loader; each LoadUnder call adds one more row to the dock.
    /// </summary>
    GUILoader _template;

    public AchievementUI( Neuron parent , CreationParameters parameters ) : base( parent , parameters ){}

    public override void onMessage( Neuron messageItem , Neuron resultItem )
    {
        base.onMessage( messageItem , resultItem );
        // Both completion messages, including the one replayed from a save, share one handler, so
        // a saved completion gets the same unlocked icon and percentage.
        switch ( messageItem.getName() )
        {
        case ( "onAchievementCompleteFromSave" ):
        case ( "onAchievementComplete" ):
            OnAchievementComplete(messageItem);
            break;
        case ( "onAchievementUpdate" ):
            OnAchievementUpdate( messageItem );
            break;
        case ( INITIALISE_STRING ):
            Initialise();
            break;
        }
    }

    //called when an achivement has been completed
    //we then update the dock in the UI to reflect this
    private void OnAchievementComplete(Neuron messageItem)
    {
        string achievementName = messageItem.getChild("achievementName").Text;
        Achievement achievement = Achievement.Find(achievementName);
        if(achievement == null ) { return; }
        Neuron row = this._dock.getChild( achievement.Key );
        row.getChild("CompletedIcon").getChild("image").Text = "AchievementUI/achiunlocked";
        // Progress is scaled to a whole percent: 0.456 becomes 45.6, rounds to 46 and is shown as
        // "46%".
        float percent = Mathf.Round(achievement.Progress * 100);
        row.getChild("AchievementProgress").getChild("textid").Text = percent + "%";
        if(achievement.HasTag("showSubRequirements")) refeshSubRequirement(row, achievement);
    }
    //called when an achivement has been updated
    //Then update UI to show new status
    private void OnAchievementUpdate(Neuron messageItem)
    {
        string achievementName = messageItem.getChild("achievementName").Text;
        Achievement achievement = Achievement.Find(achievementName);
        // This does the same lookup as the completion handler but leaves the icon alone, so a
        // partly done achievement keeps its locked image.
        if(achievement == null) { return; }
        Neuron row = this._dock.getChild(achievement.Key);
        float percent = Mathf.Round(achievement.Progress * 100);
        row.getChild("AchievementProgress").getChild("textid").Text = percent + "%";
        if(achievement.HasTag("showSubRequirements")) refeshSubRequirement(row, achievement);
    }

    /// <summary>
    /// Marks each completed requirement that points at another achievement by setting its label to
    /// the key followed by "[X]". The label is looked up by that key in the row's "Subs" container,
    /// where Initialise builds it.
    /// </summary>
    private void refeshSubRequirement(Neuron row, Achievement achievement)
    {
        foreach(AchievementRequirement req in achievement.Requirements){
            if( req.HasCompleted){
                // The requirement's Location is resolved from the root. Only nodes of type
                // "achievement" have a label in Subs, so other requirement types are skipped.
                Neuron node = this.getRoot().getNeuron(req.Location);
                if(node.getType() == "achievement") {
                    AchievementNode subAchievement = (AchievementNode)node;
                    string subKey = subAchievement.AchievementReference.Key;
                    row.getChild("Subs").getChild(subKey).getChild("textid").Text = subKey + "[X]";
                }
            }
        }
    }

    private void Initialise()
    {
        this._dock = getParent() as GUIScreenDock;
        this._template = this._dock.getChild("AchievementLoader") as GUILoader;
        Debug.Log("Initialising " + this._dock.getName());
        List<Achievement> achivements = Achievement.All;
        if (achivements == null) { return; }
        for (int index = 0; index < achivements.Count; ++index)
        {
            // The code treats the template's Root after LoadUnder as the row just created and
            // renames it to the achievement key, which is how later messages find it.
            this._template.LoadUnder(this._dock);
            GUIObject uiObject = this._template.Root as GUIObject;
            uiObject.setName( achivements[index].Key );
            uiObject.getChild("AchievementName").getChild("textid").Text = achivements[index].Key;
            // Rows stack with a 2-unit gap: with a height of 32, row 0 sits at 0, row 1 at 34 and
            // row 3 at 102.
            uiObject.getChild("bounds").getChild("yoffset").Number = index * ( uiObject.getChild( "bounds" ).getChild( "height" ).Number + 2f );
            if(achivements[index].HasTag("showSubRequirements")){

                // The Subs container starts inactive and is merged into the row as markup. Its
                // child labels are named by sub-achievement key so refeshSubRequirement can find
                // them.
                string subsMarkup = "<uiobj name=\"Subs\" zdepth=\"5.0\" active=\"false\"><anchor name=\"anchor\" left=\"true\" top=\"true\" right=\"false\" bottom=\"false\" anchorModeH=\"center\" anchorModeV=\"center\"/><rect name=\"bounds\" xoffset=\"0\" yoffset=\"10\" width=\"502\" height=\"32\"/>";
                float offset = 0f;
                foreach(AchievementRequirement req in achivements[index].Requirements){
                    Neuron node = this.getRoot().getNeuron(req.Location);
                    if(node.getType() == "achievement"){
                        AchievementNode subAchievement = (AchievementNode)node;
                        string subKey = subAchievement.AchievementReference.Key;
                        // Each label starts as the key plus "[ ]" and sits 200 units right of the
                        // previous one, at x 10, 210, 410. Only achievement-type requirements
                        // advance the offset.
                        subsMarkup += "<uiobj name=\""+subKey+"\" zdepth=\"5.0\" textid=\""+ subKey+"[ ]\" textfont=\"bebasNeue_24\" textalign=\"left\" textanchor=\"top\" textscale=\"1\"><anchor name=\"anchor\" left=\"true\" top=\"true\" right=\"false\" bottom=\"false\" anchorModeH=\"center\" anchorModeV=\"center\"/><rect name=\"bounds\" xoffset=\""+(10+offset).ToString()+"\" yoffset=\"30\" width=\"502\" height=\"32\"/></uiobj>";
                        offset += 200;
                    }
                }
                subsMarkup+="</uiobj>";
                uiObject.merge(subsMarkup);
            }
        }
    }
}
