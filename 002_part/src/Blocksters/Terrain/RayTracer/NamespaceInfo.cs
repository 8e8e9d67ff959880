// Some placers import Blocksters.Terrain.RayTracer as a namespace; the ray tracer itself is the
// class Blocksters.MathLib.RayTracer. This declaration only makes that namespace exist.
namespace Blocksters.Terrain.RayTracer
{
}
