/*
 * Draws the level's visible tiles and its full-screen weather overlays. The three tile methods
 * each turn the camera position and the viewport size into a clamped range of tile columns and
 * rows, then draw into a SpriteBatch the caller has already begun. DrawTiles and DrawBigTiles skip
 * water tiles, which only DrawFrontTiles draws, so water can go into a separate layer. Each
 * weather method begins and ends its own batch with a shader whose parameters follow total game
 * time, so it must be called outside any open Begin/End pair.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
	internal partial class Level : IDisposable
	{
		/// <summary>
		/// Lies outside the grid, because tile indices start at zero.
		/// </summary>
		private static readonly Point InvalidPosition = new Point(-1, -1);

		private void DrawTiles(SpriteBatch spriteBatch)
		{
			// Example with 64-pixel tiles and a 1280-wide viewport: a camera X of 100 gives startX
			// 1 and endX 1 + 20 = 21. A negative camera position is clamped to column 0.
			int startX = (int)Math.Floor(cameraPositionX / Tile.Width);
			if (startX < 0)
			{
				startX = 0;
			}
			int endX = startX + spriteBatch.GraphicsDevice.Viewport.Width / Tile.Width;
			// endX is inclusive in the loop below, so it is capped at the last valid column index
			// rather than at Width.
			endX = Math.Min(endX, Width - 1);
			int startY = (int)Math.Floor(cameraPositionY / Tile.Height);
			if (startY < 0)
			{
				startY = 0;
			}
			int endY = startY + spriteBatch.GraphicsDevice.Viewport.Height / Tile.Height;
			// endY is exclusive. The extra row covers a partly visible bottom row, and the cap at
			// Height keeps the index in range. With 48-pixel tiles, a 720-high viewport and startY
			// 2, rows 2 to 17 are drawn.
			endY = Math.Min(endY + 1, Height);
			if (GameplayScreen.currentLevelNum == 0)
			{
				spriteBatch.Draw(this.content.Load<Texture2D>("Large/Tutorial/tutorial background"), new Vector2(192f, -200f), Color.White);
			}
			if (GameplayScreen.currentLevelNum == 19)
			{
				spriteBatch.Draw(this.content.Load<Texture2D>("Large/Shadow/finalGun"), new Vector2(1088f, -8f), Color.White);
			}
			for (int j = startY; j < endY; j++)
			{
				for (int k = startX; k <= endX; k++)
				{
					Texture2D texture = this.tiles[k, j].Texture;
					// Water is left to DrawFrontTiles, and checkpoints get their own red and green
					// textures in the branch below.
					if (texture != null && this.tiles[k, j].Collision != TileCollision.Water && this.tiles[k, j].Collision != TileCollision.Checkpoint)
					{
						Vector2 position = new Vector2(k, j) * Tile.Size;
						// The reference comparison works because the content manager caches each
						// asset, so Load returns the same instance that the tiles were built with.
						// In level 0 every tile, exit and pop-up included, falls through to the
						// final else.
						if (texture != this.content.Load<Texture2D>("Tiles/Exit") && texture != this.content.Load<Texture2D>("Tiles/pop_up") && GameplayScreen.currentLevelNum != 0)
						{
							spriteBatch.Draw(texture, position, Color.White);
						}
						else if (GameplayScreen.currentLevelNum == 3 || GameplayScreen.currentLevelNum == 6 || GameplayScreen.currentLevelNum == 9 || GameplayScreen.currentLevelNum == 12 || GameplayScreen.currentLevelNum == 15 || GameplayScreen.currentLevelNum == 19)
						{
							// In the listed levels an exit or pop-up tile is drawn once for each
							// boss in that level's list whose IsAlive is false. While every boss
							// in the list is alive, the tile stays hidden.
							if (GameplayScreen.currentLevelNum == 3)
							{
								foreach (Boss1 boss in this.boss1)
								{
									if (!boss.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
							if (GameplayScreen.currentLevelNum == 6)
							{
								foreach (Boss2 bossTwo in this.boss2)
								{
									if (!bossTwo.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
							if (GameplayScreen.currentLevelNum == 9)
							{
								foreach (Boss3 bossThree in this.boss3)
								{
									if (!bossThree.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
							if (GameplayScreen.currentLevelNum == 12)
							{
								foreach (Boss4 bossFour in this.boss4)
								{
									if (!bossFour.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
							if (GameplayScreen.currentLevelNum == 15)
							{
								foreach (Boss5 bossFive in this.boss5)
								{
									if (!bossFive.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
							if (GameplayScreen.currentLevelNum == 19)
							{
								foreach (Boss6 bossSix in this.boss6)
								{
									if (!bossSix.IsAlive)
									{
										spriteBatch.Draw(texture, position, Color.White);
									}
								}
							}
						}
						else
						{
							// Reached in level 0 and for exit or pop-up tiles in any level not
							// listed above.
							spriteBatch.Draw(texture, position, Color.White);
						}
					}
					else if (this.tiles[k, j].Collision == TileCollision.Checkpoint)
					{
						// Every checkpoint tile shows red. The saved checkpoint is then drawn
						// green on top of it, at its own tile coordinates scaled by Tile.Size.
						Texture2D checkpointRed = this.content.Load<Texture2D>("Tiles/checkpointRed");
						Texture2D checkpointGreen = this.content.Load<Texture2D>("Tiles/checkpointGreen");
						Vector2 position2 = new Vector2(k, j) * Tile.Size;
						spriteBatch.Draw(checkpointRed, position2, Color.White);
						// A zero checkpointTile counts as no checkpoint set, so nothing is drawn
						// green.
						if (this.checkpointTile != Vector2.Zero)
						{
							spriteBatch.Draw(checkpointGreen, this.checkpointTile * Tile.Size, Color.White);
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same visible-range logic as DrawTiles, but draws exit and pop-up tiles without
		/// any boss check and adds nothing extra for any level other than 0.
		/// </summary>
		private void DrawBigTiles(SpriteBatch spriteBatch)
		{
			int startX = (int)Math.Floor(cameraPositionX / Tile.Width);
			if (startX < 0)
			{
				startX = 0;
			}
			int endX = startX + spriteBatch.GraphicsDevice.Viewport.Width / Tile.Width;
			endX = Math.Min(endX, Width - 1);
			int startY = (int)Math.Floor(cameraPositionY / Tile.Height);
			if (startY < 0)
			{
				startY = 0;
			}
			int endY = startY + spriteBatch.GraphicsDevice.Viewport.Height / Tile.Height;
			endY = Math.Min(endY + 1, Height);
			if (GameplayScreen.currentLevelNum == 0)
			{
				spriteBatch.Draw(this.content.Load<Texture2D>("Large/Tutorial/tutorial background"), new Vector2(192f, -200f), Color.White);
			}
			for (int i = startY; i < endY; i++)
			{
				for (int j = startX; j <= endX; j++)
				{
					Texture2D texture = this.tiles[j, i].Texture;
					if (texture != null && this.tiles[j, i].Collision != TileCollision.Water && this.tiles[j, i].Collision != TileCollision.Checkpoint)
					{
						Vector2 position = new Vector2(j, i) * Tile.Size;
						spriteBatch.Draw(texture, position, Color.White);
					}
					else if (this.tiles[j, i].Collision == TileCollision.Checkpoint)
					{
						Texture2D checkpointRed = this.content.Load<Texture2D>("Tiles/checkpointRed");
						Texture2D checkpointGreen = this.content.Load<Texture2D>("Tiles/checkpointGreen");
						Vector2 position2 = new Vector2(j, i) * Tile.Size;
						spriteBatch.Draw(checkpointRed, position2, Color.White);
						if (this.checkpointTile != Vector2.Zero)
						{
							spriteBatch.Draw(checkpointGreen, this.checkpointTile * Tile.Size, Color.White);
						}
					}
				}
			}
		}

		private void DrawSnow(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// The sine term swings four radians per second and is scaled down to ±1/32. The cosine
			// swings half as fast, at ±1/8. t rises by 1/8 each second.
			float sine = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 4.0);
			float cosine = (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds * 2.0 + 90.0);
			float value = sine / 4f / 8f;
			float value2 = cosine / 8f;
			float value3 = ((float)gameTime.TotalGameTime.TotalSeconds / 8f);
			snowEffect.Parameters["foo"].SetValue(new Vector2(value2, value));
			snowEffect.Parameters["t"].SetValue(value3);
			// The overlay rectangle is a fixed 1280 by 720 in screen space and does not follow the
			// viewport size.
			Rectangle rectangle = new Rectangle(0, 0, 1280, 720);
			// Wrap addressing lets the shader's shifted texture coordinates tile the texture
			// instead of smearing its edges.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, SamplerState.LinearWrap, null, null, snowEffect);
			if (snowTexture != null)
			{
				spriteBatch.Draw(snowTexture, rectangle, Color.White);
			}
			spriteBatch.End();
		}

		private void DrawAsh(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// Only the x component of foo moves here, at ±1/32. t rises by 1/16 each second.
			float cosine = (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds / 1.0 + 90.0);
			float value = cosine / 32f;
			float value2 = ((float)gameTime.TotalGameTime.TotalSeconds / 16f);
			ashEffect.Parameters["foo"].SetValue(new Vector2(value, 0f));
			ashEffect.Parameters["t"].SetValue(value2);
			Rectangle rectangle = new Rectangle(0, 0, 1280, 720);
			// Alpha blending lets the ash darken the scene, whereas snow and rain use additive
			// blending and can only brighten it.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, ashEffect);
			if (ashTexture != null)
			{
				spriteBatch.Draw(ashTexture, rectangle, Color.White);
			}
			spriteBatch.End();
		}

		private void DrawRain(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// The tangent repeats every π/4 seconds, and its magnitude grows without limit near
			// each half-period.
			float value = (float)Math.Tan(gameTime.TotalGameTime.TotalSeconds * 4.0);
			rainEffect.Parameters["foo"].SetValue(value);
			Rectangle rectangle = new Rectangle(0, 0, 1280, 720);
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, SamplerState.LinearWrap, null, null, rainEffect);
			if (rainTexture != null)
			{
				spriteBatch.Draw(rainTexture, rectangle, Color.White);
			}
			spriteBatch.End();
		}

		private void DrawBubbles(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// t is the only parameter set, and it rises by 1/16 each second.
			float value = ((float)gameTime.TotalGameTime.TotalSeconds / 16f);
			bubbleEffect.Parameters["t"].SetValue(value);
			Rectangle rectangle = new Rectangle(0, 0, 1280, 720);
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, bubbleEffect);
			if (bubbleTexture != null)
			{
				spriteBatch.Draw(bubbleTexture, rectangle, Color.White);
			}
			spriteBatch.End();
		}

		private void DrawFrontTiles(SpriteBatch spriteBatch)
		{
			int startX = (int)Math.Floor(cameraPositionX / Tile.Width);
			// Unlike the other two tile methods, startX and startY are not clamped at zero here.
			int endX = startX + spriteBatch.GraphicsDevice.Viewport.Width / Tile.Width;
			endX = Math.Min(endX, Width - 1);
			int startY = (int)Math.Floor(cameraPositionY / Tile.Height);
			int endY = startY + spriteBatch.GraphicsDevice.Viewport.Height / Tile.Height;
			endY = Math.Min(endY + 1, Height);
			if (GameplayScreen.currentLevelNum == 0)
			{
				spriteBatch.Draw(this.content.Load<Texture2D>("Large/Tutorial/outside_ship_rope"), new Vector2(192f, -200f), Color.White);
			}
			for (int i = startY; i < endY; i++)
			{
				for (int j = startX; j <= endX; j++)
				{
					Texture2D texture = this.tiles[j, i].Texture;
					// Water tiles are drawn in this pass only, because DrawTiles and DrawBigTiles
					// both exclude them.
					if (this.tiles[j, i].Collision == TileCollision.Water)
					{
						Vector2 position = new Vector2(j, i) * Tile.Size;
						spriteBatch.Draw(texture, position, Color.White);
					}
				}
			}
		}

	}
}
