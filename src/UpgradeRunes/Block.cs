/*
 * Serializable rune data for a board tile: type, strength, and either a Vector2 position or an
 * integer pos, depending on the constructor. ToStats turns the block into a Stats value with the
 * strength placed in the one field its type selects.
 */
using UnityEngine;

namespace UpgradeRunes
{
    [System.Serializable]
    public class Block
    {
        public Vector2 position;
        public BlockType type;
        public int strength;
        public int pos;

        /// <summary>
        /// A parameterless block is Empty with zero strength.
        /// </summary>
        public Block()
        {
            type = BlockType.Empty;
        }

        public Block(Vector2 position, BlockType type, int strength = 0)
        {
            this.position = position;
            this.type = type;
            this.strength = strength;
        }

        public Block(int pos, BlockType type, int strength = 0)
        {
            this.pos = pos;
            this.type = type;
            this.strength = strength;
        }

        public MideRel.Stats ToStats()
        {
            MideRel.Stats stats = new MideRel.Stats();
            // Defence with strength 3 sets only defence to 3; Empty and any other type leave every
            // field at its default.
            if (type == BlockType.Attack) stats.attack = strength;
            if (type == BlockType.Health) stats.hp = strength;
            if (type == BlockType.Defence) stats.defence = strength;
            if (type == BlockType.Spirit) stats.spirit = strength;
            return stats;
        }
    }
}
