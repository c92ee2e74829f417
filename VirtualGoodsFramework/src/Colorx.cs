/*
 * Converts colors between RGB and an HSB form, where hue, saturation and brightness each lie in
 * 0..1, and interpolates in HSB space. Colorx only forwards to the static FromColor and ToColor of
 * ColorHSB. Alpha passes through both conversions unchanged.
 */
using UnityEngine;

public class Colorx  {
	
	public static ColorHSB RGBtoHSB(Color rgb) {
		return ColorHSB.FromColor(rgb);
	}
	
	public static Color HSBtoRGB(ColorHSB hsb) {
		return ColorHSB.ToColor(hsb);
	}
		
}

public class ColorHSB {
	
	public float h;
	public float s;
	public float b;
	public float a;
	
  	public ColorHSB(float h, float s, float b, float a) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
    }
	
  	public ColorHSB(float h, float s, float b) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1;
  	}
	
	public ColorHSB(Color color) {
		ColorHSB hsb = ColorHSB.FromColor(color);
		h = hsb.h;
		s = hsb.s;
		b = hsb.b;
		a = hsb.a;
	}
	
  	/// <summary>
  	/// Fills this instance in place using the same hue, saturation and brightness arithmetic as
  	/// FromColor.
  	/// </summary>
  	public void RGBtoHSB(Color color) {

		float r = color.r;
	  	float g = color.g;
	  	float b = color.b;
	  	float a = color.a;
	
	  	float max, min, delta;
	
	  	max = Mathf.Max(r, Mathf.Max(g, b));
	  	if (max <= 0) {
			this.h = this.s = this.b = 0f;
			this.a = a;
			return;
	  	}
	
	  	min = Mathf.Min(r, Mathf.Min(g,b));
	  	delta = max - min;
	  	if (max > min) {
			if (g == max)
		  		this.h = (b - r) / delta * 60f + 120f;
			else if (b == max)
		  		this.h = (r - g) / delta * 60f + 240f;
			else if (b > g)
		  		this.h = (g - b) / delta * 60f + 360f;
			else 
		  		this.h = (g - b) / delta * 60f;
			if (this.h < 0)
		  		this.h += 360f;
	  	} else 
			this.h = 0;
	
	  	this.h *= 1.0f/360.0f;
	  	this.s = (delta / max) * 1f;
	  	this.b = max;
  	}
	
	public static ColorHSB FromColor(Color color) {
		
		ColorHSB result = new ColorHSB(0, 0, 0, color.a);
	
		float r = color.r;
	  	float g = color.g;
	  	float b = color.b;
	
	  	// Black (max 0) returns hue, saturation and brightness of 0, which also avoids the
	  	// divisions by max below.
	  	float max = Mathf.Max(r, Mathf.Max(g,b));
		
		if (max <= 0) {
			return result;
		}
	
	  	float min = Mathf.Min(r, Mathf.Min(g,b));
	  	float delta = max - min;
		
	  	// The largest channel picks the hue formula, which works in degrees and is scaled to 0..1
	  	// afterwards. For example, (1, 0.5, 0) has red as max and g > b, so h = 0.5/1*60 = 30,
	  	// stored as 30/360 ≈ 0.083, with s = 1 and b = 1.
	  	if (max > min) {
			if (g == max) {
		  		result.h = (b - r) / delta * 60f + 120f;
			} else if (b == max) {
		  		result.h = (r - g) / delta * 60f + 240f;
			} else if (b > g) {
		  		// When red is max and blue is above green, adding 360 keeps the hue in 300..360
		  		// instead of letting it go negative.
		  		result.h = (g - b) / delta * 60f + 360f;
			} else { 
		  		result.h = (g - b) / delta * 60f;
			}
			if (result.h < 0) {
		  		result.h += 360.0f;
			}
	  	} else { 
			// Grays have all channels equal, so they get hue 0, and saturation works out to 0.
			result.h = 0;
		}
		
	  	result.h *= 1.0f/360.0f;
	  	result.s = (delta / max) * 1f;
	  	result.b = max;
		
		return result;
		
	}
	
	/// <summary>
	/// Reverses FromColor. Brightness is the top channel, brightness*saturation is the spread down
	/// to min, and the hue's 60-degree sector decides which channel rises or falls between min and
	/// max. For example, h 30/360, s 1, b 1 gives r 1, g 30/60 = 0.5, b 0.
	/// </summary>
	public static Color ToColor(ColorHSB hsbColor) {
		
		float r = hsbColor.b;
	  	float g = hsbColor.b;
	  	float b = hsbColor.b;
		
	  	// Saturation 0 skips the hue and returns the gray r = g = b = brightness.
	  	if (hsbColor.s != 0) {
			
			float max = hsbColor.b;
		  	float dif = hsbColor.b * hsbColor.s;
		  	float min = hsbColor.b - dif;
		
		  	float h = hsbColor.h * 360f;
		
		  	if (h < 60f) {
				r = max;
			 	g = h * dif / 60f + min;
			 	b = min;
		 	} else if (h < 120f) {
				r = -(h - 120.0f) * dif / 60.0f + min;
				g = max;
				b = min;
		  	} else if (h < 180f) {
				r = min;
				g = max;
				b = (h - 120f) * dif / 60f + min;
		  	} else if (h < 240f) {
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				b = max;
		  	} else if (h < 300f) {
				r = (h - 240f) * dif / 60f + min;
				g = min;
				b = max;
		  	} else if (h <= 360f) {
				r = max;
				g = min;
				b = -(h - 360f) * dif / 60f + min;
		  	} else {
				r = 0;
				g = 0;
				b = 0;
		  	}
		}
		
		// Each channel is clamped to 0..1, so out-of-range saturation or brightness cannot yield
		// invalid components.
		return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), hsbColor.a);
  	}
	
	public static ColorHSB Lerp(ColorHSB a, ColorHSB b, float t) {
		
		// LerpAngle takes the shorter way round the hue circle, so 350 to 10 degrees passes
		// through 0 and not 180. The loops bring the result back into 0..360 before it is scaled
		// to 0..1.
		float h = Mathf.LerpAngle(a.h * 360f, b.h * 360f, t);
		while (h < 0f) {
			h += 360f;
		}
		while (h > 360f) {
			h -= 360f;
		}

		return new ColorHSB(h / 360f, Mathf.Lerp(a.s, b.s, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
	}
	
	
	
	public Color ToColor() {
		return ToColor(this);
	}
	
	public override string ToString() {
		return "H:" + h + " S:"+ s + " B:" + b;		
	}

}
