// Stand-in for the console's storage device types (Microsoft.Xna.Framework.Storage), which MonoGame
// does not have. The game only passes them around as types; files are read through TitleContainer.
namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
    }

    public sealed class StorageContainer
    {
    }
}
