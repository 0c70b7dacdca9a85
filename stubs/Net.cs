// Stand-in for the console's network session types (Microsoft.Xna.Framework.Net), which MonoGame
// does not have. The game only stores the kind of session that a test setting asks for.
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }
}
