/*
 * Holds the character prefabs and the chosen index. The index sits in a static field, so every
 * instance shares it, and Awake points Instance at the newest instance.
 */
using UnityEngine;

namespace SgLib
{
    public class CharacterManager : MonoBehaviour
    {
        public static CharacterManager Instance { get; private set; }

        public GameObject[] characters;

        /// <summary>
        /// Static so the choice survives scene loads.
        /// </summary>
        private static int currentCharacterIndex = 0;
        public int CurrentCharacterIndex
        {
            get
            {
                return currentCharacterIndex;
            }
            set
            {
                currentCharacterIndex = value;
            }
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
