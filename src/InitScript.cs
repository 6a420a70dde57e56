/*
 * Keeps the player's counts as plain fields and prints each new total. Gems is static, so it
 * survives Engine.Load. Lives and Boosts belong to the instance that Awake stores in Instance, and
 * each scene build makes a new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InitScriptName
{
    public enum BoostType { ColorBallBoost, FireBallBoost, FiveBallsBoost }

    /// <summary>
    /// Keeps the player's gems (the coins that the wheel spends and its prizes give), lives and
    /// boosts.
    /// </summary>
    public class InitScript : MonoBehaviour
    {
        public static InitScript Instance;
        public static int Gems;
        public int Lives;
        public Dictionary<BoostType, int> Boosts = new Dictionary<BoostType, int>();

        void Awake()
        {
            Instance = this;
        }

        public void AddGems(int count)
        {
            Gems += count;
            print("Gems: " + Gems);
        }

        public void AddLife(int count)
        {
            Lives += count;
            print("Lives: " + Lives);
        }

        public void BuyBoost(BoostType boostType, int count, int price)
        {
            Gems -= price;
            // For a boost never bought, TryGetValue leaves have at 0. So a first buy of count 3
            // stores 3, and a second buy of 3 stores 6.
            Boosts.TryGetValue(boostType, out int have);
            Boosts[boostType] = have + count;
            print(boostType + ": " + Boosts[boostType]);
        }
    }
}
