/*
 * Serializable pair of a ClipType and an AudioClip, editable in Unity inspectors.
 */
using QUAREDEX.GoldRush;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace QUAREDEX.GoldRush
{
    [Serializable]
    public class ClipData
    {
        public ClipType type;
        public AudioClip sound;
    }
}
