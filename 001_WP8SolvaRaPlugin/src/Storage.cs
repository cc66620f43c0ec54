/*
 * Holds tile path constants; saving a tile image writes nothing.
 */
using System.IO.IsolatedStorage;

namespace WP8SolvaRaPlugin
{
    public class Storage
    {
        public const string TileFolderName = "Shared/ShellContent";
        /// <summary>
        /// This file path lies inside the TileFolderName folder.
        /// </summary>
        public const string TileImageFileName = "Shared/ShellContent/tileback.png";

        public static void SaveTileImage(string name, byte[] bytes)
        {
        }
    }
}
