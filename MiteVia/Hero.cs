/*
 * Holds one static PlayerData shared by all code in the process.
 */
using Common;

namespace MiteVia
{
    public static class Hero
    {
        static public PlayerData playerData = new PlayerData();
    }
}
