/*
 * Lets the user move and resize a WinForms control with the mouse. BindControl subscribes an
 * instance to the control's MouseDown, MouseMove and MouseLeave events. A move without the left
 * button classifies the pointer against an 8-pixel grip band along the edges and sets the cursor.
 * A move with the left button held then resizes or drags according to that stored classification.
 * The press position and the previous move position are kept between events because the
 * coordinates arrive relative to the control, which itself shifts as it is moved.
 */
namespace Library.Utils {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 用于移动、鼠标调整控件尺寸的公共类。
    /// </summary>
    public class ControlMoveAndDraw {

        /// <summary>
        /// Grip areas the pointer can be in: MouseSizeNone means no resize or drag, and MouseDrag
        /// is the inner area.
        /// </summary>
        private enum EnumMousePointPosition {
            /// <summary>
            /// 鼠标移出控件
            /// </summary>
            MouseSizeNone = 0,

            /// <summary>
            /// 鼠标位置在右边线上，可以改变控件大小
            /// </summary>
            MouseSizeRight,

            /// <summary>
            /// 鼠标位置在左边线上，可以改变控件大小
            /// </summary>
            MouseSizeLeft,

            /// <summary>
            /// 鼠标位置在底边线上，可以改变控件大小
            /// </summary>
            MouseSizeBottom,

            /// <summary>
            /// 鼠标位置在顶边线上，可以改变控件大小
            /// </summary>
            MouseSizeTop,

            /// <summary>
            /// 鼠标位置在左上角点，可以改变控件大小
            /// </summary>
            MouseSizeTopLeft,

            /// <summary>
            /// 鼠标位置在右上角点，可以改变控件大小
            /// </summary>
            MouseSizeTopRight,

            /// <summary>
            /// 鼠标位置在左下角点，可以改变控件大小
            /// </summary>
            MouseSizeBottomLeft,

            /// <summary>
            /// 鼠标位置在右下角点，可以改变控件大小
            /// </summary>
            MouseSizeBottomRight,

            /// <summary>
            /// 鼠标位置在控件内部，鼠标按下左键，可以拖动控件
            /// </summary>
            MouseDrag
        };

        // 鼠标指针的位置
        private EnumMousePointPosition m_MousePointPosition;

        /// <summary>
        /// 允许用户自己拖动移动控件
        /// </summary>
        public bool AllowMove {
            get;
            private set;
        }

        // 记录鼠标按下时的点位置，用于控件的移动和调整大小使用
        private Point m_MouseDownPoint = new Point();

        // 记录鼠标按下后移动时的前一个点位置，用于控件的调整大小使用
        private Point m_LastMovePoint = new Point();

        /// <summary>
        /// Private, so instances are made only through BindControl; the subscribed handlers keep
        /// this instance alive while the control holds them, so the caller need not store the
        /// returned object.
        /// </summary>
        private ControlMoveAndDraw(Control control, bool allowMove) {
            this.AllowMove = allowMove;
            control.MouseDown += this.MouseDown;
            control.MouseLeave += this.MouseLeave;
            control.MouseMove += this.MouseMove;
        }

        /// <summary>
        /// 绑定控件达到控件随鼠标拖拉
        /// </summary>
        /// <param name="control">所要绑定的控件</param>
        /// <param name="allowMove">是否允许控件被移动</param>
        /// <returns>返回一个对象</returns>
        public static ControlMoveAndDraw BindControl(Control control, bool allowMove) {
            return new ControlMoveAndDraw(control, allowMove);
        }

        /// <summary>
        /// Both points restart at the press position, so the incremental resize cases in
        /// DrawControl measure their first change from where the drag began.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e) {
            this.m_MouseDownPoint = new Point(e.X, e.Y);
            this.m_LastMovePoint = new Point(e.X, e.Y);
        }

        private void MouseLeave(object sender, EventArgs e) {
            Control control = sender as Control;
            if (control == null) {
                return;
            }
            // Clearing the classification means a left-button move that arrives before the next
            // plain move does nothing in DrawControl.
            this.m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            control.Cursor = Cursors.Arrow;
        }

        private void MouseMove(object sender, MouseEventArgs e) {
            Control control = sender as Control;
            if (control == null) {
                return;
            }
            // The classification is refreshed only on moves without the left button, so the edge
            // chosen before pressing stays fixed for the whole drag, even if the pointer leaves
            // the grip band.
            if (e.Button == MouseButtons.Left) {
                this.DrawControl(e, control);
            } else {
                this.DisplayCursor(e, control);
            }
        }

        private void DisplayCursor(MouseEventArgs e, Control control) {
            // Stores the classification as well as choosing the cursor; DrawControl reads it on
            // the next left-button move.
            this.m_MousePointPosition = MousePointPosition(control.Size, e);
            switch (this.m_MousePointPosition) {
                default:
                    break;

                case EnumMousePointPosition.MouseSizeNone:
                    control.Cursor = Cursors.Arrow;
                    break;

                case EnumMousePointPosition.MouseSizeRight:
                    control.Cursor = Cursors.SizeWE;
                    break;

                case EnumMousePointPosition.MouseSizeLeft:
                    control.Cursor = Cursors.SizeWE;
                    break;

                case EnumMousePointPosition.MouseSizeBottom:
                    control.Cursor = Cursors.SizeNS;
                    break;

                case EnumMousePointPosition.MouseSizeTop:
                    control.Cursor = Cursors.SizeNS;
                    break;

                case EnumMousePointPosition.MouseSizeTopLeft:
                    control.Cursor = Cursors.SizeNWSE;
                    break;

                case EnumMousePointPosition.MouseSizeTopRight:
                    control.Cursor = Cursors.SizeNESW;
                    break;

                case EnumMousePointPosition.MouseSizeBottomLeft:
                    control.Cursor = Cursors.SizeNESW;
                    break;

                case EnumMousePointPosition.MouseSizeBottomRight:
                    control.Cursor = Cursors.SizeNWSE;
                    break;

                // The inner area shows the move cursor only when AllowMove is set, matching
                // DrawControl, which ignores drags otherwise.
                case EnumMousePointPosition.MouseDrag:
                    if (this.AllowMove) {
                        control.Cursor = Cursors.SizeAll;
                    } else {
                        control.Cursor = Cursors.Arrow;
                    }
                    break;
            }
        }

        /// <summary>
        /// Edges that stay in place while the pointer moves away from them (right, bottom) add the
        /// change since the previous move event and then advance m_LastMovePoint. Edges that move
        /// with the control (left, top, and the whole-control drag) use the fixed press point,
        /// because after the control is relocated the pointer sits at the same control-relative
        /// spot again.
        /// </summary>
        private void DrawControl(MouseEventArgs e, Control control) {
            switch (this.m_MousePointPosition) {
                // MouseSizeNone lands here, so a left-button move outside the grip and drag areas
                // changes nothing.
                default:
                    break;

                case EnumMousePointPosition.MouseSizeRight:
                    // Example: last X is 100 and the pointer is now at 105, so the width grows by
                    // 5 and the last X becomes 105 for the next event.
                    control.Size = new Size(control.Width + e.X - this.m_LastMovePoint.X, control.Height);
                    this.m_LastMovePoint = new Point(e.X, e.Y);
                    break;

                case EnumMousePointPosition.MouseSizeLeft:
                    // Example: pressed at X 3, pointer now at -2, so Left drops by 5 and Width
                    // grows by 5; the right edge stays put and the pointer is again at X 3
                    // relative to the control.
                    control.Location = new Point(control.Left + e.X - this.m_MouseDownPoint.X, control.Top);
                    control.Size = new Size(control.Width - (e.X - this.m_MouseDownPoint.X), control.Height);
                    break;

                case EnumMousePointPosition.MouseSizeBottom:
                    control.Size = new Size(control.Width, control.Height + e.Y - this.m_LastMovePoint.Y);
                    this.m_LastMovePoint = new Point(e.X, e.Y);
                    break;

                case EnumMousePointPosition.MouseSizeTop:
                    control.Location = new Point(control.Left, control.Top + (e.Y - this.m_MouseDownPoint.Y));
                    control.Size = new Size(control.Width, control.Height - (e.Y - this.m_MouseDownPoint.Y));
                    break;

                case EnumMousePointPosition.MouseSizeTopLeft:
                    control.Location = new Point(control.Left + e.X - this.m_MouseDownPoint.X, control.Top + (e.Y - this.m_MouseDownPoint.Y));
                    control.Size = new Size(control.Width - (e.X - this.m_MouseDownPoint.X), control.Height - (e.Y - this.m_MouseDownPoint.Y));
                    break;

                case EnumMousePointPosition.MouseSizeTopRight:
                    control.Location = new Point(control.Left, control.Top + (e.Y - this.m_MouseDownPoint.Y));
                    // Mixed case: the top edge moves with the control and uses the press Y, while
                    // the right edge uses the change in X since the last move.
                    control.Size = new Size(control.Width + (e.X - this.m_LastMovePoint.X), control.Height - (e.Y - this.m_MouseDownPoint.Y));
                    this.m_LastMovePoint = new Point(e.X, e.Y);
                    break;

                case EnumMousePointPosition.MouseSizeBottomLeft:
                    control.Location = new Point(control.Left + e.X - this.m_MouseDownPoint.X, control.Top);
                    // Mirror of the top-right case: the left edge uses the press X, and the bottom
                    // edge uses the change in Y since the last move.
                    control.Size = new Size(control.Width - (e.X - this.m_MouseDownPoint.X), control.Height + e.Y - this.m_LastMovePoint.Y);
                    this.m_LastMovePoint = new Point(e.X, e.Y);
                    break;

                case EnumMousePointPosition.MouseSizeBottomRight:
                    control.Size = new Size(control.Width + e.X - this.m_LastMovePoint.X, control.Height + e.Y - this.m_LastMovePoint.Y);
                    this.m_LastMovePoint = new Point(e.X, e.Y);
                    break;

                case EnumMousePointPosition.MouseDrag:
                    if (this.AllowMove) {
                        // Shifts the control by the pointer's offset from the press point, which
                        // keeps the grabbed spot under the cursor.
                        control.Location = new Point(control.Left + e.X - this.m_MouseDownPoint.X, control.Top + e.Y - this.m_MouseDownPoint.Y);
                    }
                    break;
            }
        }

        private static EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e) {
            // Width in pixels of the band along each edge that counts as a resize grip.
            int GripWidth = 8;
            // Points left of or above -GripWidth, or right of Width, or below Height, count as
            // outside; the & operators evaluate every test, but the result matches &&.
            if (e.X >= -GripWidth & e.X <= size.Width & e.Y >= -GripWidth & e.Y <= size.Height) {
                // Example for a 100x50 control: (3, 20) has X below 8 and Y neither below 8 nor
                // above 42, so it is Left; (95, 45) has X above 92 and Y above 42, so it is
                // BottomRight; (50, 25) is MouseDrag.
                if (e.X < GripWidth) {
                    if (e.Y < GripWidth) {
                        return EnumMousePointPosition.MouseSizeTopLeft;
                    } else {
                        if (e.Y >= GripWidth && e.Y > -GripWidth + size.Height) {
                            return EnumMousePointPosition.MouseSizeBottomLeft;
                        } else {
                            return EnumMousePointPosition.MouseSizeLeft;
                        }
                    }
                } else {
                    // The right band starts past Width - 8, so on a control narrower than 16
                    // pixels every X of 8 or more is treated as the right band.
                    if (e.X > -GripWidth + size.Width) {
                        if (e.Y < GripWidth) {
                            return EnumMousePointPosition.MouseSizeTopRight;
                        } else {
                            if (e.Y > -GripWidth + size.Height) {
                                return EnumMousePointPosition.MouseSizeBottomRight;
                            } else {
                                return EnumMousePointPosition.MouseSizeRight;
                            }
                        }
                    } else {
                        if (e.Y < GripWidth) {
                            return EnumMousePointPosition.MouseSizeTop;
                        } else {
                            if (e.Y > -GripWidth + size.Height) {
                                return EnumMousePointPosition.MouseSizeBottom;
                            } else {
                                return EnumMousePointPosition.MouseDrag;
                            }
                        }
                    }
                }
            } else {
                return EnumMousePointPosition.MouseSizeNone;
            }
        }
    }
}
