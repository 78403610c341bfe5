/*
 * Defines a clan as an editor-created asset: its name, localized display texts, image, price,
 * skills and its viking roster. The lookup methods filter Vikings by type, by sex or by an
 * excluded type. They then pick one entry at random, either uniformly or through a male/female
 * split weighted by maleChance. The localized name and description are fetched through their keys
 * on every read rather than stored.
 */
using UnityEngine;
using GameGlobals;
using System.Collections.Generic;

namespace ClansTools
{
    [CreateAssetMenu(fileName = "NewClanDefinition", menuName = "Viking Definitions/Clan Definitons Data")]
    public class ClanDefinitonsData : ScriptableObject
    {
        public string clanName;

        [SerializeField]
        private string clanTranslateKey;

        [SerializeField]
        private string clanDescriptionKey;

        public Sprite image;

        public string clanDisplayName
        {
            get
            {
                return LocalizationDictionary.I.Get(clanTranslateKey);
            }
        }

        public string clanDisplayDescription
        {
            get
            {
                return LocalizationDictionary.I.Get(clanDescriptionKey);
            }
        }
        public int unlockPrice;

        /// <summary>
        /// Probability of picking from the male group in a gender-split pick; at 0.7, Random.value
        /// values below 0.7 pick male.
        /// </summary>
        public float maleChance = 0.7f;

        public List<VikingDefinition> Vikings = new List<VikingDefinition>();
        public List<string> Skills = new List<string>();

        public VikingDefinition GetRandomViking()
        {
            return PickRandomWithGenderSplit(Vikings);
        }


        /// <summary>
        /// With sex set to any, every viking of the type qualifies and the pick goes through the
        /// gender split; otherwise the pick is uniform among the exact matches. With no match it
        /// logs and returns null.
        /// </summary>
        public VikingDefinition GetSpecificViking(VikingTypes type, VikingSex sex)
        {
            List<VikingDefinition> availableList = new List<VikingDefinition>();

            for (int i = 0; i < Vikings.Count; i++)
            {
                if (Vikings[i].Type == type)
                {
                    if (Vikings[i].Sex == sex || sex == VikingSex.any)
                    {
                        availableList.Add(Vikings[i]);
                    }
                }
            }

            if (availableList.Count > 0)
            {
                if (sex == VikingSex.any)
                {
                    return PickRandomWithGenderSplit(availableList);
                }
                else
                {
                    return availableList.PickRandom();
                }
              
            }
            else
            {
                Debug.Log("nie znaleziono wikinga w klanie " + type + " " + sex);
                return null;
            }
        }
        /// <summary>
        /// Keeps every viking whose type differs from except, then picks through the gender split.
        /// </summary>
        public VikingDefinition GetRandomViking(VikingTypes except)
        {
            List<VikingDefinition> availableList = new List<VikingDefinition>();

            for (int i = 0; i < Vikings.Count; i++)
            {
                if (Vikings[i].Type != except)
                {
                    availableList.Add(Vikings[i]);
                }
            }
            return PickRandomWithGenderSplit(availableList);
        }

        /// <summary>
        /// Returns null when no viking of the type and sex exists.
        /// </summary>
        public GameObject GetVikingPrefab(VikingTypes type, VikingSex sex)
        {
            VikingDefinition viking = GetSpecificViking(type, sex);

            return viking != null ? viking.Prefab : null;
        }

        /// <summary>
        /// Any entry whose Sex is not male goes into the female group, including entries marked
        /// any.
        /// </summary>
        private VikingDefinition PickRandomWithGenderSplit(List<VikingDefinition> availableList)
        {
            List<VikingDefinition> males = new List<VikingDefinition>();
            List<VikingDefinition> females = new List<VikingDefinition>();

            for (int i = 0; i < availableList.Count; i++)
            {
                if (availableList[i].Sex == VikingSex.male)
                {
                    males.Add(availableList[i]);
                }
                else
                {
                    females.Add(availableList[i]);
                }
            }
            // The random draw is overridden below when one group is empty, so a roster with only
            // females always yields a female whatever maleChance is.
            bool male = Random.value < maleChance;

            if (males.Count == 0)
            {
                male = false;
            }

            if (females.Count == 0)
            {
                male = true;
            }

            if (male)
            {
                return males.PickRandom();
            }
            else
            {
                return females.PickRandom();
            }

        }
    }
}
