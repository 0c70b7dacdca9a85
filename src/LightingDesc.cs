using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
	
		/// <summary>
		/// Struct used for specifying the input parameters to the
		/// function to create a lighting program.
		/// </summary>
		public struct LightingDesc
		{
			/// <summary>
			/// Preset lighting settings; the update interval comes from iSpeed and has no setter of
			/// its own.
			/// </summary>
			private eLightingStyle _LightingStyle;
			private eLightingColor _LightingColor;
            private eLightDirection _LightDirection;
			
			private bool _bProcessModelsSeparately;
			private TimeSpan _tsUpdateFrequency;
            private int _iSpeed;
            private int _iIntensity;

            

			
			/// <summary>
			/// The speed of the lighting program; sets the amount of time between changes
			/// </summary>
			public int iSpeed
			{
				get { return _iSpeed;}
                set 
                {
                    _iSpeed = value;
                    // Each step is 166667 ticks, about 1/60 s. Speed 80 gives 21 steps, about 0.35
                    // s; speed 100 gives one frame and speed 101 gives zero. Speeds above 101 give
                    // a negative interval.
                    int iSpeedDif = 101 - value;
                    TimeSpan tsUpdateFrequency = new TimeSpan(166667L * iSpeedDif);
                    _tsUpdateFrequency = tsUpdateFrequency;
                }
			}
            public TimeSpan tsUpdateFrequency
            {
                get { return _tsUpdateFrequency; }
            }

			
			/// <summary>
			/// Type of colored lighting (White only or full)
			/// </summary>
			public eLightingColor LightingColor
			{
				get { return _LightingColor;}
				set { _LightingColor = value;}
			}
			
			/// <summary>
			/// Style of lighting
			/// </summary>
			public eLightingStyle LightingStyle
			{
				get { return _LightingStyle;}
				set { _LightingStyle = value;}
			}
            public eLightDirection LightDirection
            {
                get { return _LightDirection; }
                set { _LightDirection = value; }
            }
			/// <summary>
			/// The intensity of the lighting
			/// </summary>
			public int iIntensity
			{
				get { return _iIntensity;}
				set { _iIntensity = value;}
			}
			
			/// <summary>
			/// Whether the program should focus on lighting models separately
			/// from their corresponding terrain.
			/// </summary>
			public bool bProcessModelsSeparately
			{
				get { return _bProcessModelsSeparately;}
				set { _bProcessModelsSeparately = value;}
			}
			
			/// <summary>
			/// Gets the default lighting description.
			/// </summary>
			/// <value>Default lighting desc.</value>
			public static LightingDesc Default
			{
				get 
				{
					LightingDesc desc = new LightingDesc();
					desc._bProcessModelsSeparately = true;
					desc._iIntensity = 60;
					desc._LightingColor = eLightingColor.White;
					desc._LightingStyle = eLightingStyle.Normal;
					// Set through the property, not the field, so tsUpdateFrequency is calculated
					// too; LightDirection is left at its enum default.
					desc.iSpeed = 80;
				
					return desc;
				}
			}
			
			/// <summary>
			/// Gets the default description for colored lighting
			/// </summary>
			/// <value>Default colored lighting desc.</value>
			public static LightingDesc DefaultColored
			{
				get 
				{
					LightingDesc desc = new LightingDesc();
					desc._bProcessModelsSeparately = true;
					desc._iIntensity = 60;
					desc._LightingColor = eLightingColor.Colored;
					desc._LightingStyle = eLightingStyle.Alternating;
					desc.iSpeed = 80;
				
					return desc;
				}
			}

			
			/// <summary>
			/// Sets the default lighting description for this instance.
			/// </summary>
			public void SetDefaults()
			{
				// Assigning to this replaces every field of the struct, so values set earlier are
				// lost.
				this = LightingDesc.Default;
			}
			
			/// <summary>
			/// Sets the default lighting description for colored lighting for this instance.
			/// </summary>
			public void SetDefaultsColored()
			{
				this = LightingDesc.DefaultColored;
			}
		}
	}
