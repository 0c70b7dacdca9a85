#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace Plank
{
	/// <summary>
	/// The screen manager is a component which manages one or more GameScreen
	/// instances. It maintains a stack of screens, calls their Update and Draw
	/// methods at the appropriate times, and automatically routes input to the
	/// top most active screen.
	/// </summary>
	public class ScreenManager : DrawableGameComponent
	{
		#region Fields

		/// <summary>
		/// Order is stack order: the last entry is the topmost screen. It is drawn last and offered
		/// input first.
		/// </summary>
		List<GameScreen> screens = new List<GameScreen>();
		/// <summary>
		/// Scratch list reused every frame, so Update allocates no new list. RemoveScreen also
		/// takes screens out of it, so a screen removed during this frame's loop is not updated
		/// afterwards.
		/// </summary>
		List<GameScreen> screensToUpdate = new List<GameScreen>();

		InputState input = new InputState();

		SpriteBatch spriteBatch;

		Texture2D blankTexture;

		/// <summary>
		/// Screens added before Initialize get their content in LoadContent; screens added after it
		/// load immediately in AddScreen.
		/// </summary>
		bool isInitialized;

		bool traceEnabled;


		string szBlankBackgroundTexture;
		#endregion

		#region Properties


		/// <summary>
		/// A default SpriteBatch shared by all the screens. This saves
		/// each screen having to bother creating their own local instance.
		/// </summary>
		public SpriteBatch SpriteBatch
		{
			get { return spriteBatch; }
		}


		/// <summary>
		/// If true, the manager collects a list of all the screens
		/// each time it is updated.
		/// </summary>
		public bool TraceEnabled
		{
			get { return traceEnabled; }
			set { traceEnabled = value; }
		}


		#endregion

		#region Initialization


		/// <summary>
		/// Constructs a new screen manager component.
		/// </summary>
		public ScreenManager(Game game, string p_szBlankBackgroundTexture)
			: base(game)
		{
			szBlankBackgroundTexture = p_szBlankBackgroundTexture;

			// we must set EnabledGestures before we can query for them, but
			// we don't assume the game wants to read them.
			TouchPanel.EnabledGestures = GestureType.None;
		}


		/// <summary>
		/// Initializes the screen manager component.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			isInitialized = true;
		}


		/// <summary>
		/// Load your graphics content.
		/// </summary>
		protected override void LoadContent()
		{
			// Load content belonging to the screen manager.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			// FadeBackBufferToBlack tints this texture, so it must not be called before
			// LoadContent has run.
			blankTexture = Game.Content.Load<Texture2D>(szBlankBackgroundTexture);

			// Tell each of the screens to load their content.
			foreach (GameScreen screen in screens)
			{
				screen.LoadContent(this.Game.Content);
			}
		}


		/// <summary>
		/// Unload your graphics content.
		/// </summary>
		protected override void UnloadContent()
		{
			// Tell each of the screens to unload their content.
			foreach (GameScreen screen in screens)
			{
				screen.UnloadContent();
			}
		}

		#endregion

		#region Update and Draw

		public void SetDelay(double d)
		{
			input.SetDelay(d);
		}


		public void SetAutoRepeatFrequency(int i)
		{
			input.SetAutoRepeatFrequency(i);
		}


		/// <summary>
		/// Allows each screen to run logic.
		/// </summary>
		public override void Update(GameTime gameTime)
		{

			// Input is read once per frame, before any screen runs, so every screen in the frame
			// sees the same input state.
			input.Update();

			// Make a copy of the master screen list, to avoid confusion if
			// the process of updating one screen adds or removes others.
			screensToUpdate.Clear();

			foreach (GameScreen screen in screens)
				screensToUpdate.Add(screen);

			// While the game window is inactive, this starts true, so no screen receives input.
			bool otherScreenHasFocus = !Game.IsActive;
			bool coveredByOtherScreen = false;

			// Loop as long as there are screens waiting to be updated.
			while (screensToUpdate.Count > 0)
			{
				// Pop the topmost screen off the waiting list.
				GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

				// Taking from the end visits screens top to bottom.
				screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

				// Update the screen.
				screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

				// Only TransitionOn or Active screens can take input or cover the screens below. A
				// screen transitioning off does neither.
				if (screen.ScreenState == ScreenState.TransitionOn ||
					screen.ScreenState == ScreenState.Active)
				{

					// If this is the first active screen we came across,
					// give it a chance to handle input.
					if (!otherScreenHasFocus)
					{
						screen.HandleInput(input);

						// Only the first such screen from the top gets HandleInput; all lower
						// screens are told another screen has focus.
						otherScreenHasFocus = true;
					}

					// If this is an active non-popup, inform any subsequent
					// screens that they are covered by it.
					if (!screen.IsPopup)
						coveredByOtherScreen = true;
				}
			}
			// Trace the screens?
			if (traceEnabled)
				TraceScreens();
		}

		/// <summary>
		/// Collects the names of all the screens, for debugging.
		/// </summary>
		void TraceScreens()
		{
			List<string> screenNames = new List<string>();
			foreach (GameScreen screen in screens)
				screenNames.Add(screen.GetType().Name);
		}

		/// <summary>
		/// Tells each screen to draw itself.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			// Drawn bottom to top, so later screens paint over earlier ones.
			foreach (GameScreen screen in screens)
			{
				if (screen.ScreenState == ScreenState.Hidden)
					continue;

				screen.Draw(spriteBatch);
			}
		}

		#endregion

		#region Public Methods


		/// <summary>
		/// Adds a new screen to the screen manager.
		/// </summary>
		public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
		{
			// These are set before LoadContent, so the screen can reach its manager while loading.
			screen.ControllingPlayer = controllingPlayer;
			screen.ScreenManager = this;
			screen.IsExiting = false;

			// If we have a graphics device, tell the screen to load content.
			if (isInitialized)
				screen.LoadContent(this.Game.Content);

			screens.Add(screen);

			// Gestures follow the most recently added screen.
			TouchPanel.EnabledGestures = screen.EnabledGestures;
		}


		/// <summary>
		/// Removes a screen from the screen manager. You should normally
		/// use GameScreen.ExitScreen instead of calling this directly, so
		/// the screen can gradually transition off rather than just being
		/// instantly removed.
		/// </summary>
		public void RemoveScreen(GameScreen screen)
		{// If we have a graphics device, tell the screen to unload content.
			if (isInitialized)
				screen.UnloadContent();

			screens.Remove(screen);

			screensToUpdate.Remove(screen);

			// With an empty stack, the gesture setting is left unchanged.
			if (screens.Count > 0)
				TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
		}


		/// <summary>
		/// Expose an array holding all the screens. We return a copy rather
		/// than the real master list, because screens should only ever be added
		/// or removed using the AddScreen and RemoveScreen methods.
		/// </summary>
		public GameScreen[] GetScreens()
		{
			return screens.ToArray();
		}


		/// <summary>
		/// Helper draws a translucent black fullscreen sprite, used for fading
		/// screens in and out, and for darkening the background behind popups.
		/// </summary>
		public void FadeBackBufferToBlack(int alpha)
		{
			Viewport viewport = GraphicsDevice.Viewport;

			// NonPremultiplied uses the colour's alpha directly. For example, alpha 128 darkens
			// the back buffer by about half.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

			spriteBatch.Draw(blankTexture,
				new Rectangle(0, 0, viewport.Width, viewport.Height),
				new Color(0, 0, 0, alpha));

			spriteBatch.End();
		}


		/// <summary>
		/// Informs the screen manager to serialize its state to disk.
		/// </summary>
		public void SerializeState()
		{
			// open up isolated storage
			using (IsolatedStorageFile storage =
				IsolatedStorageFile.GetUserStoreForApplication())
			{
				// if we don't have a ScreenManager subdirectory, create it
				if (storage.DirectoryExists("ScreenManager"))
					DeleteState(storage);
				else
					storage.CreateDirectory("ScreenManager");

				// create a file we'll use to store the list of screens in the stack
				using (IsolatedStorageFileStream stream =
					storage.CreateFile("ScreenManager\\ScreenList.dat"))
				{
					// create a BinaryWriter to write rich data types to the file
					using (BinaryWriter writer = new BinaryWriter(stream))
					{
						// write out the full name of all the screens
						foreach (GameScreen screen in screens)
						{
							// check if the screen is serializable
							if (screen.IsSerializable)
							{
								// write out the screen's AssemblyQualifiedName, which includes
								// the name, version, etc. so we can Type.GetType it later
								writer.Write(screen.GetType().AssemblyQualifiedName);
							}
						}
					}
				}

				// store each of the screens
				int screenCount = 0;
				// The index counts only serializable screens, so Screen0.dat belongs to the first
				// serializable screen. This matches the order of the names in ScreenList.dat.
				foreach (GameScreen screen in screens)
				{
					// check if the screen is serializable
					if (screen.IsSerializable)
					{
						// create a file using an incrementing integer
						string filename = string.Format(
							"ScreenManager\\Screen{0}.dat", screenCount);

						using (IsolatedStorageFileStream stream =
							storage.CreateFile(filename))
						{
							screen.Serialize(stream);
						}
						screenCount++;
					}

				}
			}
		}
		/// <summary>
		/// Informs the screen manager to deserialize its state from disk.
		/// </summary>
		/// <returns>Whether the deserialization succeeded.</returns>
		public bool DeserializeState()
		{
			// open up isolated storage
			using (IsolatedStorageFile storage =
				IsolatedStorageFile.GetUserStoreForApplication())
			{
				// check for the existence of the ScreenManager directory
				if (storage.DirectoryExists("ScreenManager"))
				{
					// Any failure while restoring, such as a missing file or an unknown type,
					// clears the saved state and makes the method return false.
					try
					{
						// see if we have the ScreenList file; if we don't, bail on the
						// serialization
						if (storage.FileExists("ScreenManager\\ScreenList.dat"))
						{
							using (IsolatedStorageFileStream stream =
								storage.OpenFile("ScreenManager\\ScreenList.dat",
												 FileMode.Open, FileAccess.Read))
							{
								// create the list of screens
								using (BinaryReader reader = new BinaryReader(stream))
								{
									// Each entry is a length-prefixed string, as written by
									// BinaryWriter.Write(string). Reading stops at the end of the
									// stream.
									while (reader.BaseStream.Position < reader.BaseStream.Length)
									{
										// read the AssemblyQualifiedName of the screen from the file
										string typeName = reader.ReadString();

										// look up the Type by the AssemblyQualifiedName
										if (!string.IsNullOrEmpty(typeName))
										{
											// The type must resolve and have a public
											// parameterless constructor for
											// Activator.CreateInstance. Restored screens are
											// always assigned to PlayerIndex.One.
											Type screenType = Type.GetType(typeName);

											// create the instance of that type
											GameScreen screen =
												Activator.CreateInstance(screenType)
													as GameScreen;

											// hook it up to the screen manager and add it to the
											// managed list of screens
											AddScreen(screen, PlayerIndex.One);
										}
									}
								}
							}
						}

						// deserialize the screens
						for (int i = 0; i < screens.Count; i++)
						{
							// open up the file for the screen
							string filename = string.Format("ScreenManager\\Screen{0}.dat", i);
							// Screen{i}.dat is paired with the screen at position i, which assumes
							// the stack holds the restored screens in their saved order.
							using (IsolatedStorageFileStream stream =
								storage.OpenFile(filename, FileMode.Open, FileAccess.Read))
							{
								screens[i].Deserialize(stream);
							}
						}

						// we're done!
						return true;
					}
					catch (Exception)
					{
						// if an exception was thrown while reading, one of our files is probably
						// corrupted; as such, clear out the directory
						DeleteState(storage);
					}
				}
			}

			// if we got this far, there was no state or loading it failed
			return false;
		}
		/// <summary>
		/// Deletes all of the files in our isolated storage directory for this game.
		/// </summary>
		/// <param name="storage"></param>
		private void DeleteState(IsolatedStorageFile storage)
		{
			// Only files are deleted and the directory stays. SerializeState relies on this to
			// reuse the directory.
			string[] files = storage.GetFileNames("ScreenManager\\*");
			foreach (string file in files)
			{
				storage.DeleteFile(Path.Combine("ScreenManager", file));
			}
		}

		#endregion
	}
}
