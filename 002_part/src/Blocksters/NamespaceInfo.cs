// Imported by some game files that use none of its types; this declaration only makes the namespace exist.
namespace Blocksters
{
}
