/*
 * Builds a fixed set of avatar facial expressions and serves them through static properties.
 * Initialize must run first: until then the expression properties return their field defaults, and
 * RandomRestingExpression fails because the resting array is still null. Initialize fills one
 * field per expression. It then gathers eight of them into the resting array, which
 * RandomRestingExpression indexes with a random number.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Plank
{
	public static class AvatarExpressions
	{

		#region Constructors

		/// <summary>
		/// Becomes true only as the last step of Initialize, after every expression and the resting
		/// array have been built.
		/// </summary>
		static bool m_bInitialized = false;
		
		/// <summary>
		/// Initializes a few avatar expressions that I like to use for doing resting poses.
		/// </summary>

		public static void Initialize()
		{
			// Focused is built here but left out of the resting array below, so
			// RandomRestingExpression never returns it; it is reachable only through the Focused
			// property.
			m_Focused = new AvatarExpression();
			m_Focused.LeftEye = AvatarEye.LookUp;
			m_Focused.RightEye = AvatarEye.LookUp;
			m_Focused.LeftEyebrow = AvatarEyebrow.Angry;
			m_Focused.RightEyebrow = AvatarEyebrow.Angry;
			m_Focused.Mouth = AvatarMouth.Angry;

			m_Neutral = new AvatarExpression();
			m_Neutral.LeftEye = AvatarEye.Neutral;
			m_Neutral.RightEye = AvatarEye.Neutral;
			m_Neutral.LeftEyebrow = AvatarEyebrow.Neutral;
			m_Neutral.RightEyebrow = AvatarEyebrow.Neutral;
			m_Neutral.Mouth = AvatarMouth.Neutral;

			m_Shocked = new AvatarExpression();
			m_Shocked.LeftEye = AvatarEye.Shocked;
			m_Shocked.RightEye = AvatarEye.Shocked;
			m_Shocked.LeftEyebrow = AvatarEyebrow.Raised;
			m_Shocked.RightEyebrow = AvatarEyebrow.Raised;
			m_Shocked.Mouth = AvatarMouth.Shocked;

			m_Confused = new AvatarExpression();
			m_Confused.LeftEye = AvatarEye.Confused;
			m_Confused.RightEye = AvatarEye.Confused;
			m_Confused.LeftEyebrow = AvatarEyebrow.Confused;
			m_Confused.RightEyebrow = AvatarEyebrow.Confused;
			m_Confused.Mouth = AvatarMouth.Confused;

			m_Happy = new AvatarExpression();
			m_Happy.LeftEye = AvatarEye.Happy;
			m_Happy.RightEye = AvatarEye.Happy;
			m_Happy.LeftEyebrow = AvatarEyebrow.Raised;
			m_Happy.RightEyebrow = AvatarEyebrow.Raised;
			m_Happy.Mouth = AvatarMouth.Happy;

			m_Laughing = new AvatarExpression();
			m_Laughing.LeftEye = AvatarEye.Laughing;
			m_Laughing.RightEye = AvatarEye.Laughing;
			m_Laughing.LeftEyebrow = AvatarEyebrow.Raised;
			m_Laughing.RightEyebrow = AvatarEyebrow.Raised;
			m_Laughing.Mouth = AvatarMouth.Laughing;

			// This and the two expressions below use phonetic mouth shapes, and their eyes look
			// sideways rather than straight ahead.
			m_Retarded1 = new AvatarExpression();
			m_Retarded1.LeftEye = AvatarEye.LookRight;
			m_Retarded1.RightEye = AvatarEye.LookLeft;
			m_Retarded1.LeftEyebrow = AvatarEyebrow.Angry;
			m_Retarded1.RightEyebrow = AvatarEyebrow.Angry;
			m_Retarded1.Mouth = AvatarMouth.PhoneticAi;

			m_Leery1 = new AvatarExpression();
			m_Leery1.LeftEye = AvatarEye.LookLeft;
			m_Leery1.RightEye = AvatarEye.LookLeft;
			m_Leery1.LeftEyebrow = AvatarEyebrow.Neutral;
			m_Leery1.RightEyebrow = AvatarEyebrow.Neutral;		
			m_Leery1.Mouth = AvatarMouth.PhoneticFv;

			m_Leery2 = new AvatarExpression();
			m_Leery2.LeftEye = AvatarEye.LookRight;
			m_Leery2.RightEye = AvatarEye.LookRight;
			m_Leery2.LeftEyebrow = AvatarEyebrow.Angry;
			m_Leery2.RightEyebrow = AvatarEyebrow.Angry;
			m_Leery2.Mouth = AvatarMouth.PhoneticW;

			// The order here fixes the indices 0 to 7 that RandomRestingExpression picks from.
			// Adding an entry means changing the declared size 8 too, since a C# array initializer
			// must match its stated length.
			m_RestingExpressions = new AvatarExpression[8] { 
				m_Neutral, m_Shocked, m_Confused, m_Happy, m_Laughing, m_Retarded1, m_Leery1, m_Leery2 
			};
		
			m_bInitialized = true;
		}

		#endregion
		
		#region Public Members
		
		/// <summary>
		/// looking with social interest at something.
		/// </summary>
		
		public static AvatarExpression Focused
		{
			get { return m_Focused; }
		}

		/// <summary>
		/// The most common default expression
		/// </summary>
		
		public static AvatarExpression Neutral
		{
			get { return m_Neutral; }
		}

		/// <summary>
		/// A small array of expressions commonly used for random-resting poses.
		/// </summary>

		public static AvatarExpression[] RestingExpressions
		{
			// Returns the shared array itself rather than a copy, so a caller writing into it
			// changes what RandomRestingExpression can return.
			get { return m_RestingExpressions; }
		}


		/// <summary>
		/// Generates a random resting pose from a suggested list.
		/// </summary>
		
		public static AvatarExpression RandomRestingExpression
		{
			get
			{
				// The index is Next called with the array length, 8 here; a result of 3, for
				// example, selects m_Happy.
				return m_RestingExpressions[HELPGENERIC.Random.Next(m_RestingExpressions.Length)];
			}
		}

		#endregion
		
		#region Constants

		/// <summary>
		/// Assigned only by Initialize; reading it earlier gives the field's default value.
		/// </summary>
		static AvatarExpression m_Focused;

		static AvatarExpression m_Neutral;

		static AvatarExpression m_Shocked;

		static AvatarExpression m_Confused;

		static AvatarExpression m_Happy;

		static AvatarExpression m_Laughing;

		static AvatarExpression m_Retarded1;

		static AvatarExpression m_Leery1;

		static AvatarExpression m_Leery2;

		/// <summary>
		/// Stays null until Initialize runs, so RandomRestingExpression cannot be used before then.
		/// </summary>
		static AvatarExpression[] m_RestingExpressions;

		#endregion
	}
}
