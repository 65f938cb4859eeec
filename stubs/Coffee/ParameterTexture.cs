// Stand-in for Coffee.UIExtensions.ParameterTexture, the one type of that UI-effects library that the
// game's src/Coffee uses without having it. The game's code only names the type (IParameterTexture.ptex)
// and calls none of its members, so it has none.
namespace Coffee.UIExtensions
{
    public class ParameterTexture { }
}
