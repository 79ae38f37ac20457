// Stand-in for the Boo runtime's namespace: the converted scripts name it in a using and take nothing from it.
namespace Boo.Lang { }
