/*
 * A global static flag, Eneable, that any code can read or set.
 */
namespace Arkanoid
{
    public static class MenuPauseState
    {
        public static bool Eneable;
    }
}
