/*
 * Declares a condition contract: Pulse returns a boolean result, while Pulse2 returns nothing.
 */
namespace Quester.Bot
{
    public interface IQuesterCondition
    {
        bool Pulse();
        void Pulse2();
    }
}
