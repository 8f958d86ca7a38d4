/*
 * Keeps the score, which only AddScore and Reset change. Awake points Instance at the newest
 * instance.
 */
using UnityEngine;

namespace SgLib
{
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        public int Score { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            Score = 0;
        }

        public void AddScore(int amount)
        {
            Score += amount;
        }
    }
}
