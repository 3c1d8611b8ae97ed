/*
 * Holds one color as three integer channels with a readable text form and named presets; the
 * setters accept any int, and the presets use only 0 and 255.
 */
namespace Busylight
{
	public class BusylightColor : IBusylightColor
	{
		int rgbRed;
		int rgbGreen;
		int rgbBlue;

		public int RedRgbValue
		{
			get{return rgbRed;}
			set{rgbRed = value;}
		}

		public int GreenRgbValue
		{
			get { return rgbGreen; }
			set { rgbGreen = value; }
		}

		public int BlueRgbValue
		{
			get { return rgbBlue; }
			set { rgbBlue = value; }
		}

		/// <summary>
		/// For the Red preset this yields "red: 255 green: 0 blue: 0".
		/// </summary>
		public override string ToString()
		{
			return "red: " + rgbRed.ToString() + " green: " + rgbGreen.ToString() + " blue: " + rgbBlue.ToString();
		}

		/// <summary>
		/// Each preset getter builds a new instance on every call, so changing the channels of a
		/// returned preset never alters what later reads of that preset return.
		/// </summary>
		public static BusylightColor Red
		{
			get
			{
				return new BusylightColor() { RedRgbValue = 255, GreenRgbValue = 0, BlueRgbValue = 0 };
			}
		}

		public static BusylightColor Green
		{
			get
			{
				return new BusylightColor() { BlueRgbValue = 0, GreenRgbValue = 255, RedRgbValue = 0 };
			}
		}

		public static BusylightColor Blue
		{
			get
			{
				return new BusylightColor() { BlueRgbValue = 255, GreenRgbValue = 0, RedRgbValue = 0 };
			}
		}

		public static BusylightColor Yellow
		{
			get
			{
				return new BusylightColor() { RedRgbValue = 255, GreenRgbValue = 255, BlueRgbValue = 0 };
			}
		}

        public static BusylightColor Off
        {
            get
            { 
                return new BusylightColor() { RedRgbValue = 0, GreenRgbValue = 0, BlueRgbValue = 0 };
            }
        }

	}
}
