/*
 * Serializable record of a loot id and how many of it are held.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    [Serializable]
    public class Loot
    {
        [SerializeField]
        private string _id;
        
        [SerializeField]
        private int _count;

        public string Id
        {
            get { return _id; }
        }

        public int Count
        {
            get { return _count; }
        }

        public Loot(string id, int count)
        {
            _id = id;
            _count = count;
        }

        /// <summary>
        /// Adds the given amount as is, so a negative count lowers the total; no bounds are
        /// checked.
        /// </summary>
        public void Accumulate(int count)
        {
            _count += count;
        }
    }
}
