/*
 * Shared constants; fpsInv is one sixtieth as a float.
 */
using UnityEngine;

namespace Gimmick
{
    public class Utility
    {
        public const float fpsInv = 0.016666668f;
        public const float collisionSize = 2f;
    }
}
