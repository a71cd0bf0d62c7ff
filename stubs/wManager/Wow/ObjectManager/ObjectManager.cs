// Stand-in for the host framework's view of the game (wManager is not here). There is no game
// here: the player is a plain object whose position starts at 0,0,0.
using robotManager.Helpful;

namespace wManager.Wow.ObjectManager
{
    public static class ObjectManager
    {
        public static Player Me { get; } = new Player();
    }

    public class Player
    {
        public Vector3 Position { get; set; } = new Vector3(0, 0, 0, "None");
    }
}
