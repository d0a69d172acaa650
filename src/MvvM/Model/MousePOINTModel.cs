/*
 * A point with integer X and Y, plus a window handle that stays IntPtr.Zero unless it is set.
 */
using System;

namespace MouseComboDevice360King.MvvM.Model
{
    public class MousePOINTModel
    {
        public MousePOINTModel(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
        public MousePOINTModel()
        {
        }
        public int X { get; set; }
        public int Y { get; set; }
        public  IntPtr Hwnd { get; set; } = IntPtr.Zero;
    }
}
