/*
 * A menu screen that, on every update, moves the inherited blimp position up and to the left and
 * grows its scale, until a new A press swaps it for the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class MenuTransitionScreen : MenuScreen
    {
        public MenuTransitionScreen()
            : base("", false, true, false, false)
        {
            
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
            {
                // The main menu is added before this screen removes itself.
                ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayer);
                ScreenManager.RemoveScreen(this);
                
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The blimp moves 12 left and 9 up per update and the scale grows by 0.01, before the
            // base update runs with these new values.
            blimpPosition.X -= 12f;
            blimpPosition.Y -= 9f;

            scale += .01f;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
