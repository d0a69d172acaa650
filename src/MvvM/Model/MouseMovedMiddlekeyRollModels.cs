/*
 * Describes one wheel step: the roll type and direction, how many steps to roll (default 1) and a
 * millisecond value (default 30).
 */
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.Model
{
    public class MouseMovedMiddlekeyRollModels
    {
        public MouseMovedMiddlekeyRollModels()
        {
        }

        public MouseMovedMiddlekeyRollTypeEnum MiddlekeyRollType { get; set; }
        public MouseMovedRightMiddlekeyRollDirectionTypeEnum MiddlekeyRollDirectionType { get; set; }
        public int RollSteps { get; set; } = 1;
        public int Ms { get; set; } = 30;
    }
}
