/*
 * Declares the calls a caller uses to read character, target and zone details from a running
 * session and to shut it down.
 */
using robotManager.Helpful;

namespace authManager
{
    public interface IRemote
    {
        string Name();
        int Level();
        int HealthPercent();
        Vector3 Position();        
        string TargetName();
        int TargetLevel();
        int TargetHealthPercent();
        bool InGame();
        /// <summary>
        /// Shutting down the automation and shutting down the game client are separate calls.
        /// </summary>
        void CloseBot();
        void CloseGame();
        string SubMapName();
        string LastWhisper();
        string ClassPlayer();
        string Extra();
        int BagSpace();
    }
}
