// Stand-in for two Pyro Particles classes (not the package itself): ScriptInterfaces.cs names them in
// its delegates, and none of their members is called.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireProjectileScript : MonoBehaviour { }

    public class MeteorSwarmScript : MonoBehaviour { }
}
