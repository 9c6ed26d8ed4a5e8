/*
 * Serializable range structs, collision callback delegate types and a collision handler interface
 * for the particle effect scripts. They hold only data and signatures, with no behaviour.
 */
#region Using Statements

using System;
using UnityEngine;

#endregion Using Statements

namespace DigitalRuby.PyroParticles
{
    [Serializable]
    public struct RangeOfFloats
    {
        /// <summary>
        /// No check keeps Minimum at or below Maximum, so code that reads a range should not assume
        /// it.
        /// </summary>
        public float Minimum;
        public float Maximum;
    }

    [Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }

    public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);
    public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);

    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, Collision c);
    }
}
