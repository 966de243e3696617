/*
 * Draws a solid triangle that fills the view's bounds, with its base along the bottom edge and its
 * apex at the top centre, in the blue_nav colour resource.
 */
using Android.Graphics;
using Android.Support.V4.Content;
namespace BrateFen.Droid.Classes.CustomComponents.ContactUs
{
    public class TriangleShape : Android.Views.View
    {
        public TriangleShape(Android.Content.Context context) : base(context)
        {
        }

        public TriangleShape(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {

        }

        public TriangleShape(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            
        }
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            int viewWidth = this.Width;
            int viewHeight = this.Height;

            Android.Graphics.Path path = new Android.Graphics.Path();

            // The points run bottom-left, bottom-right, then top-centre. For a 41x20 view they are
            // (0,20), (41,20) and (20,0), because integer division puts the apex at x = 20.
            path.MoveTo(0, viewHeight);
            path.LineTo(viewWidth, viewHeight);
            path.LineTo(viewWidth / 2, 0);
            path.LineTo(0, viewHeight);
            path.Close();

            // The colour and Paint are rebuilt on every draw, so a change to the colour resource
            // shows up on the next redraw.
            var color = ContextCompat.GetColor(this.Context, Resource.Color.blue_nav);

            Android.Graphics.Color colorFill = new Android.Graphics.Color(color);
            Android.Graphics.Paint paintFill = new Android.Graphics.Paint();
            paintFill.Color = colorFill;

            canvas.DrawPath(path, paintFill);
        }
    }
}
