/*
 * Keeps a perspective camera made of a position, a point of interest and an extra offset, and
 * turns them into view and projection matrices for rendering. Input goes through Rotate, Orbit,
 * Dolly and Pan, which rewrite the position or the interest directly. Dolly and Pan then pass
 * through a clamp that keeps the position inside distance and height limits around a center of
 * bounds. InitiateMove starts a timed transition run by CameraMoveAll, and the camera stays in the
 * Moving state until Update, called once per frame, sees the move finish. While moving, each
 * Update overwrites position, interest, offset and field of view with the interpolated settings.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Plank
{
    public class Camera
	{
		#region Fields
		private float m_fFieldOfView;
		private float m_fAspectRatio;
		private float m_fClipPlaneNear;
		private float m_fClipPlaneFar;
		/// <summary>
		/// Distance limits measured from m_vCenterOfBounds and enforced only by
		/// MoveCameraPositionWithinBounds after Dolly and Pan; the constructor defaults of 0 and
		/// float.MaxValue turn them off.
		/// </summary>
		private float m_fClosestDistanceToCOB;
		private float m_fFurthestDistanceFromCOB;
		/// <summary>
		/// When set, Orbit caps theta at PiOver2 minus this value; null leaves Orbit with the
		/// symmetric clamp used by Rotate.
		/// </summary>
		private float? m_fLowestCameraAngle;
		/// <summary>
		/// Floor for the position's Y after Dolly and Pan; the default float.MinValue means the
		/// position is never raised.
		/// </summary>
		private float m_fLowestCameraY;

		private Vector3 m_vPosition;
		private Vector3 m_vInterest;
		/// <summary>
		/// Added to the interest only when the view matrix is built, so it shifts where the camera
		/// looks without changing m_vInterest; only InitiateMove and the moves it starts change it.
		/// </summary>
		private Vector3 m_vOffset;
		private Vector3 m_vCenterOfBounds;

		/// <summary>
		/// In Free the input methods and ChangeInterest act directly; in Moving, Update copies
		/// interpolated values from m_CameraMoveAll every frame.
		/// </summary>
		private CameraState m_CameraState;

		/// <summary>
		/// Holds the last started transition; it stays null until InitiateMove is first called.
		/// </summary>
		private CameraMoveAll m_CameraMoveAll;

		#endregion

		#region Constructors
		public Camera(Vector3 vPosition, Vector3 vInterest, Vector3 vCenterOfBounds,
			float fFieldOfView, float fAspectRatio, float fClipPlaneNear, float fClipPlaneFar,
			float? fClosestDistanceToCOB = null, float? fFurthestDistanceFromCOB = null, float? fLowestCameraAngle = null,
			float? fLowestCameraY = null)
		{
			m_fFieldOfView = fFieldOfView;
			m_fAspectRatio = fAspectRatio;
			m_fClipPlaneNear = fClipPlaneNear;
			m_fClipPlaneFar = fClipPlaneFar;
			m_fClosestDistanceToCOB = fClosestDistanceToCOB ?? 0;
			m_fFurthestDistanceFromCOB = fFurthestDistanceFromCOB ?? float.MaxValue;
			m_fLowestCameraAngle = fLowestCameraAngle; // optional
			m_fLowestCameraY = fLowestCameraY ?? float.MinValue;
			m_vPosition = vPosition;
			m_vInterest = vInterest;
			m_vOffset = Vector3.Zero;
			m_vCenterOfBounds = vCenterOfBounds;
			m_CameraState = Plank.CameraState.Free;
		}
		#endregion

		#region Properties (derived data)
		/// <summary>
		/// Looks from the position toward the interest plus the offset, with world +Y as the up
		/// vector.
		/// </summary>
		public Matrix ViewMatrix
		{
			// The camera transform matrix used by the GraphicsDevice to transform from world space to camera-space.
			get
			{
				// Build look matrix for the camera.
				return Matrix.CreateLookAt(m_vPosition, m_vInterest + m_vOffset, new Vector3(0, 1, 0));
			}
		}
		/// <summary>
		/// The field of view is stored in degrees and converted to radians here; the near and far
		/// planes pass through unchanged.
		/// </summary>
		public Matrix ProjectionMatrix
		{
			// The camera projection matrix used by the GraphicsDevice to transform from camera-space to clip space.
			get
			{
				// Build perspective matrix.
				return Matrix.CreatePerspectiveFieldOfView(
					MathHelper.ToRadians(m_fFieldOfView),
					m_fAspectRatio, m_fClipPlaneNear, m_fClipPlaneFar);
			}
		}
		public float FieldOfView
		{
			get
			{
				return m_fFieldOfView;
			}
			set
			{
				m_fFieldOfView = value;
			}
		}
		#endregion
		#region Methods
		public void Rotate(float dx, float dy)
		{
			InternalRotate(dx, dy);
		}
		/// <summary>
		/// Turns the view in place: the position stays fixed, and the interest is rebuilt at the
		/// same distance from the angles HELPMATH reports for position to interest, with phi
		/// reduced by dx and theta raised by dy and clamped to 0.01..Pi-0.01 radians.
		/// </summary>
		private void InternalRotate(float dx, float dy)
		{
			// With no input the interest is left as it is, so it never goes through the angle
			// round trip.
			if (dx == 0 && dy == 0)
			{
				return;
			}
			else
			{
				Vector3 vInterestToR = m_vInterest - m_vPosition;
				float fRho = vInterestToR.Length();
				float fPhi = HELPMATH.PhiBetweenTwoPoints(m_vPosition, m_vInterest);
				float fTheta = HELPMATH.ThetaBetweenTwoPoints(m_vPosition, m_vInterest);
				if (dx != 0)
					fPhi -= dx;
				if (dy != 0)
				{
					fTheta += dy;
					fTheta = MathHelper.Clamp(fTheta, .01f, MathHelper.Pi - .01f);
				}
				vInterestToR = HELPMATH.GetVectorFromDistanceAndAngles(fRho, fPhi, fTheta);
				vInterestToR += m_vPosition;
				m_vInterest = vInterestToR;
			}
		}
		public void Orbit(float dx, float dy)
		{
			// orbit moves in the opposite in which we should rotate
			// because it is rotating the camera position around the interest
			InternalOrbit(dx, dy);
		}
		/// <summary>
		/// Mirror of InternalRotate with the roles swapped: the angles are taken from interest to
		/// position, and the position is rebuilt around the fixed interest at the same distance.
		/// </summary>
		private void InternalOrbit(float dx, float dy)
		{
			if (dx == 0 && dy == 0)
			{
				return;
			}
			else
			{
				float fRho;
				float fPhi;
				float fTheta;

				Vector3 vRToInterest = m_vInterest - m_vPosition; ;
				fRho = vRToInterest.Length();
				fPhi = HELPMATH.PhiBetweenTwoPoints(m_vInterest, m_vPosition);
				fTheta = HELPMATH.ThetaBetweenTwoPoints(m_vInterest, m_vPosition);
				if (dx != 0)
				{
					fPhi -= dx;
				}
				if (dy != 0)
				{
					fTheta += dy;
					if (m_fLowestCameraAngle.HasValue)
					{
						// Example: with m_fLowestCameraAngle of 0.2 the upper limit is about 1.571
						// - 0.2 = 1.371 radians.
						fTheta = MathHelper.Clamp(fTheta, .01f, MathHelper.PiOver2 - m_fLowestCameraAngle.Value);
					}
					else
					{
						fTheta = MathHelper.Clamp(fTheta, .01f, MathHelper.Pi - .01f);
					}
				}
				vRToInterest = HELPMATH.GetVectorFromDistanceAndAngles(fRho, fPhi, fTheta);
				vRToInterest += m_vInterest;
				m_vPosition = vRToInterest;

			}

		}
		public void Dolly(float dx, float dy, bool bMoveInterestToo)
		{
			InternalDolly(dx, dy, bMoveInterestToo);
		}

		/// <summary>
		/// Clamps m_vPosition into the distance band around the center of bounds and then up to the
		/// minimum Y. Example: center at the origin, furthest 50, position (0,0,60) becomes
		/// (0,0,50).
		/// </summary>
		private void MoveCameraPositionWithinBounds(bool bMoveInterestToo)
		{
			Vector3 vInitialCameraPosition = m_vPosition;
			Vector3 vNormalizedCOBToCameraPosition;
			Vector3 vnCOBToR = m_vPosition - m_vCenterOfBounds;
			// see if position is too far
			if (vnCOBToR.Length() > m_fFurthestDistanceFromCOB)
			{
				vNormalizedCOBToCameraPosition = vnCOBToR;
				vNormalizedCOBToCameraPosition.Normalize();
				m_vPosition = m_vCenterOfBounds + vNormalizedCOBToCameraPosition * m_fFurthestDistanceFromCOB;
			}

			// see if it is too close
			if (vnCOBToR.Length() < m_fClosestDistanceToCOB)
			{
				vNormalizedCOBToCameraPosition = vnCOBToR;
				vNormalizedCOBToCameraPosition.Normalize();
				m_vPosition = m_vCenterOfBounds + vNormalizedCOBToCameraPosition * m_fClosestDistanceToCOB;
			}

			// see if it is too low
			if (m_vPosition.Y < m_fLowestCameraY)
			{
				m_vPosition.Y = m_fLowestCameraY;
			}

			// enforce any moves of the camera position by shifting the COI as well
			if (bMoveInterestToo)
				m_vInterest += m_vPosition - vInitialCameraPosition;
		}

		/// <summary>
		/// Moves along the line toward the interest by dx + dy. The step is subtracted, so a
		/// positive amount backs away: position (0,0,10), interest at the origin and amount 2 give
		/// (0,0,12).
		/// </summary>
		private void InternalDolly(float dx, float dy, bool bMoveInterestToo)
		{
			Vector3 r1_to_r2;
			Vector3 nr1_to_r2;

			float fDollyForwardAmount = dx + dy;
			r1_to_r2 = m_vInterest - m_vPosition;
			nr1_to_r2 = r1_to_r2;
			nr1_to_r2.Normalize();
			nr1_to_r2 *= fDollyForwardAmount;
			m_vPosition -= nr1_to_r2;
			// Without bMoveInterestToo the interest stays put, so the distance changes; with it
			// the whole view slides.
			if (bMoveInterestToo)
				m_vInterest -= nr1_to_r2;
			MoveCameraPositionWithinBounds(bMoveInterestToo);
		}
		public void Pan(float dx, float dy)
		{
			InternalPan(dx, dy);
		}
		/// <summary>
		/// Slides position and interest together across the view, so the look direction is kept.
		/// vRight is the horizontal perpendicular of the forward vector, and vCameraUp is the cross
		/// product of forward and right.
		/// </summary>
		private void InternalPan(float dx, float dy)
		{
			Vector3 r1 = m_vPosition;
			Vector3 r2 = m_vInterest;
			Vector3 vForward;
			vForward = r2 - r1;
			float fLength = vForward.Length();
			// Fixed scale: each unit of dy moves -20 along vCameraUp, and each unit of dx moves
			// +20 along vRight.
			float fMagnitude = -20;
			vForward.Normalize();

			Vector3 vRight = new Vector3(-(vForward.Z), 0, vForward.X);
			vRight.Normalize();
			Vector3 vCameraUp = Vector3.Cross(vForward, vRight);
			vCameraUp.Normalize();

			vRight.Normalize();
			vCameraUp *= fMagnitude * dy;
			vRight *= (-fMagnitude) * 1 * dx;
			Vector3 vOffset = vRight + vCameraUp;
			Vector3 vNewPos = m_vPosition + vOffset;
			m_vPosition += vOffset;
			m_vInterest += vOffset;
			// Passing true lets the interest follow any clamp correction, which keeps the look
			// direction.
			MoveCameraPositionWithinBounds(true);
		}
		public void InitiateMove(Vector3 vPosition, Vector3 vInterest, Vector3 vOffset, float fFOV, int iDurationMS, LerpType lerpType)
		{
			CameraAllSetting cameraAllDestination = new CameraAllSetting(vPosition, vInterest, vOffset, fFOV);
			InitiateMove(cameraAllDestination, iDurationMS, lerpType);
		}
		/// <summary>
		/// Snapshots the current settings as the origin of the move. A duration of 0 applies the
		/// destination at once and leaves the state Free; otherwise the move starts and Update
		/// takes over.
		/// </summary>
		private void InitiateMove(CameraAllSetting cameraAllDestination, int iDurationMS, LerpType lerpType)
		{
			CameraAllSetting cameraAllOrigin = new CameraAllSetting(m_vPosition, m_vInterest, m_vOffset, m_fFieldOfView);
			m_CameraMoveAll = new CameraMoveAll(cameraAllOrigin, cameraAllDestination, lerpType);
			if (iDurationMS == 0)
			{
				m_vPosition = cameraAllDestination.Position;
				m_vInterest = cameraAllDestination.Interest;
				m_vOffset = cameraAllDestination.Offset;
				m_fFieldOfView = cameraAllDestination.FOV;
				m_CameraState = Plank.CameraState.Free;
				return;
			}
			else
			{
				m_CameraMoveAll.InitiateMoveAll(iDurationMS);
				m_CameraState = Plank.CameraState.Moving;
				return;
			}
		}
		/// <summary>
		/// While Moving, m_vInterest is overwritten on every update, so the new interest goes to
		/// the move's destination instead.
		/// </summary>
		public void ChangeInterest(Vector3 vNewInterest)
		{
			switch (m_CameraState)
			{
				case Plank.CameraState.Free:
					{
						m_vInterest = vNewInterest;
						break;
					}
				case Plank.CameraState.Moving:
					{
						m_CameraMoveAll.UpdateDestination(vNewInterest);
						break;
					}
			}
		}
		/// <summary>
		/// Advances the move's clock first so GetNewSettings reflects this frame's elapsed time;
		/// the state goes back to Free once IsDone reports the move is finished.
		/// </summary>
		private void UpdateMoving(GameTime gameTime)
		{
			m_CameraMoveAll.Update(gameTime);
			// get the lerped camera settings
			CameraAllSetting cascSet = m_CameraMoveAll.GetNewSettings();
			m_fFieldOfView = cascSet.FOV;
			m_vPosition = cascSet.Position;
			m_vInterest = cascSet.Interest;
			m_vOffset = cascSet.Offset;
			if (m_CameraMoveAll.IsDone)
			{
				m_CameraState = Plank.CameraState.Free;
			}
		}

		/// <summary>
		/// Must be called each frame for timed moves to progress; in the Free state it does
		/// nothing.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			switch (m_CameraState)
			{
				case Plank.CameraState.Free:
					break;
				case Plank.CameraState.Moving:
					{
						UpdateMoving(gameTime);
						break;
					}

			}
		}
		#endregion
		#region Read only accessors
        public Vector3 Position
        {
            get
            {
                return m_vPosition;
            }
        }
        public Vector3 Interest
        {
            get
            {
                return m_vInterest;
            }
        }
        public CameraState CameraState
        {
            get { return m_CameraState; }
        }
        #endregion
	}
}
