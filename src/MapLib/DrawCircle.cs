using System.Drawing;
using System.Drawing.Drawing2D;

namespace MapLib {
	//-------------------------------------------------------------=======
	// The style of a combined marker: a circle with a text centred in it.
	public class DrawCircle {
		private float radius_;
		private Color lineColor_;
		private DashStyle dash_;
		private float lineWidth_;
		private Color textBackColor_;
		private Font font_;
		private Color fillColor_;

		public DrawCircle(float radius,Color lineColor,DashStyle dash,float lineWidth,Color textBackColor,Font font,Color fillColor) {
			radius_=radius;
			lineColor_=lineColor;
			dash_=dash;
			lineWidth_=lineWidth;
			textBackColor_=textBackColor;
			font_=font;
			fillColor_=fillColor;
		}
		/// <summary>
		/// The circle around center, filled, outlined, and the text in the line colour.
		/// </summary>
		public void Draw(Graphics gr,PointF center,string text) {
			RectangleF r=new RectangleF(center.X-radius_,center.Y-radius_,2*radius_,2*radius_);
			using(Brush fill=new SolidBrush(fillColor_)) gr.FillEllipse(fill,r);
			using(Pen pen=new Pen(lineColor_,lineWidth_)) {
				pen.DashStyle=dash_;
				gr.DrawEllipse(pen,r);
			}
			SizeF size=gr.MeasureString(text,font_);
			PointF at=new PointF(center.X-size.Width/2,center.Y-size.Height/2);
			using(Brush back=new SolidBrush(textBackColor_)) gr.FillRectangle(back,new RectangleF(at,size));
			using(Brush fore=new SolidBrush(lineColor_)) gr.DrawString(text,font_,fore,at);
		}
	}
}
