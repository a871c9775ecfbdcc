/*
 * Answers level queries from child neurons under "levels/levelN". Each medal threshold is read
 * from the child named after the Medal value, such as "Gold". On its initialise message it
 * registers itself, so other code reaches it through Facades<LevelDataFacade>.
 */
using DeepThought;
using Windows;

public class LevelDataFacade : Neuron
{
    public enum Medal { Locked, None, Bronze, Silver, Gold };

    #region Medals

    public int GetKillsRequiredForMedal( int level , LevelDataFacade.Medal medal )
    {
        return GetLevelProperty( level , medal.ToString() );
    }

    #endregion

    public LevelDataFacade.Medal GetHighestMedalForKills( int level , int kills )
    {

        // Checks run from Gold down, so the first threshold met wins: with thresholds 10, 20 and
        // 30 and 25 kills, the result is Silver. Below Bronze it returns Locked, not None.
        if ( kills >= GetKillsRequiredForMedal( level , LevelDataFacade.Medal.Gold ) ) return LevelDataFacade.Medal.Gold;
        else if ( kills >= GetKillsRequiredForMedal( level , LevelDataFacade.Medal.Silver ) ) return LevelDataFacade.Medal.Silver;
        else if ( kills >= GetKillsRequiredForMedal( level , LevelDataFacade.Medal.Bronze ) ) return LevelDataFacade.Medal.Bronze;

        return LevelDataFacade.Medal.Locked;
    }

    public Neuron GetLevel( int levelNumber )
    {
        // Level 3 maps to "levels/level3".
        return getNeuron( string.Format( "levels/level{0}" , levelNumber ) );
    }

    public string GetLevelStringIDRel( int levelNumber )
    {
        return string.Format( "levelName{0}" , levelNumber.ToString() );
    }

    public string GetLevelStringID( int levelNumber )
    {
        // This is the GetLevelStringIDRel key with "MainMenu." in front, such as
        // "MainMenu.levelName3".
        return string.Format( "MainMenu.levelName{0}" , levelNumber.ToString() );
    }

    public string GetLevelName( int levelNumber )
    {
        return Facades<LocalisationFacade>.Instance.GetStringOrEmpty( GetLevelStringID( levelNumber ) );
    }

    private int GetLevelProperty( int level , string property )
    {
        return GetLevel( level ).getChild( property ).Value.Int;
    }

    #region Messaging

    public override void onMessage( Neuron messageItem , Neuron resultItem )
    {
        base.onMessage( messageItem , resultItem );
        switch ( messageItem.getName() )
        {
        case ( INITIALISE_STRING ):
            Facades<LevelDataFacade>.Register( this );
            break;
        }
    }

    #endregion

    public LevelDataFacade( Neuron parent , CreationParameters parameters ) : base( parent , parameters ) {}
}
