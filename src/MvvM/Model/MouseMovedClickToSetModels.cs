/*
 * Describes one mouse-button step: which button, its movement kind, any left or right Ctrl, Shift,
 * Alt and Win modifiers, and a millisecond value that defaults to 30.
 */
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.Model
{
    public class MouseMovedClickToSetModels
    {
        /// <summary>
        /// No constructor sets this, so it can only be changed through the property.
        /// </summary>
        public int Ms { get; set; } = 30;

        public MouseMovedClickToSetModels()
        {
        }

        /// <summary>
        /// Sets only the button and the movement kind; every modifier flag stays false and Ms stays
        /// 30.
        /// </summary>
        public MouseMovedClickToSetModels(MouseButtonTypeEnum mouseButtonType, MouseButtonClickMovementEnum mouseButtonClickMovementType)
        {
            this.MouseButtonType = mouseButtonType;
            this.MouseButtonClickMovementType = mouseButtonClickMovementType;
        }

        /// <summary>
        /// Sets the button, the movement kind and all eight modifier flags. Ms is not a parameter,
        /// so it keeps 30 until it is assigned afterwards.
        /// </summary>
        public MouseMovedClickToSetModels(MouseButtonTypeEnum mouseButtonType, MouseButtonClickMovementEnum mouseButtonClickMovementType, bool isLeftCtrl, bool isRightCtrl, bool isLeftShift, bool isRightShift, bool isLeftAlt, bool isRightAlt, bool isLeftWin, bool isRightWin)
        {
            this.MouseButtonType = mouseButtonType;
            this.MouseButtonClickMovementType = mouseButtonClickMovementType;
            this.IsLeftCtrl = isLeftCtrl;
            this.IsRightCtrl = isRightCtrl;
            this.IsLeftShift = isLeftShift;
            this.IsRightShift = isRightShift;
            this.IsLeftAlt = isLeftAlt;
            this.IsRightAlt = isRightAlt;
            this.IsLeftWin = isLeftWin;
            this.IsRightWin = isRightWin;
        }

        public MouseButtonTypeEnum MouseButtonType { get; set; }
        public MouseButtonClickMovementEnum MouseButtonClickMovementType { get; set; }

        public bool IsLeftCtrl { get; set; }
        public bool IsRightCtrl { get; set; }
        public bool IsLeftShift { get; set; }
        public bool IsRightShift { get; set; }
        public bool IsLeftAlt { get; set; }
        public bool IsRightAlt { get; set; }
        public bool IsLeftWin { get; set; }
        public bool IsRightWin { get; set; }
    }
}
