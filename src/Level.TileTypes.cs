/*
 * Converts one character of a level's text layout into a Tile. The asset and TileCollision depend
 * on both the character and the static GameplayScreen.currentLevelNum, so one map letter can draw
 * different scenery and behave differently from level to level. Most tests group level numbers
 * that share a tile set: 0, 1–3, 4–6, 7–9, 10–12, 13–15, 16, 17 and 18–19, and a final branch
 * catches every number no earlier test names. Plain scenery goes through the overload taking an
 * asset name and a collision kind. Characters that need a grid position (enemies, bosses, start,
 * exit, artifacts, apples, animated tiles) pass x and y to their own loaders. currentLevelNum is
 * read again for every tile, so it must hold the level being built before any layout character is
 * passed in.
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
    partial class Level : IDisposable
    {
        #region Loading Methods and Tiles

//**************************************
//OTHER METHODS:
//**************************************

        private Tile LoadTile(char tileType, int x, int y)
        {
            // The switch is case-sensitive, so only the exact characters listed here are accepted
            // and any other character, lowercase letters included, reaches the default case.
            // Inside most cases an if/else chain tests currentLevelNum in order and the first
            // match returns. A level number that appears in two branches therefore only ever gets
            // the earlier one. Every branch returns or throws, so no case falls through to the
            // next.
            switch (tileType)
            {
                // 'A' - Platforms
                case 'A':
                    // Levels 13, 14 and 15 get mountain and level 16 gets coral, both Impassable.
                    // Levels 18 and 19 use blue_block with Passable collision, so the same
                    // character is solid ground in one level and open space in another. Every
                    // other level number, 0 through 12 and 17 included, takes rockfloor.
                    if ((GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15))
                    return LoadTile("mountain", TileCollision.Impassable);

                    else if (GameplayScreen.currentLevelNum == 16)
                    return LoadTile("coral", TileCollision.Impassable);

                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                    return LoadTile("blue_block", TileCollision.Passable);

                    else
                        return LoadTile("rockfloor", TileCollision.Impassable);

                // 'B' - Animated Bat
                case 'B':
                    // This is the only animated tile whose texture does not depend on the level
                    // number. Its texture is requested through Content.Load for each 'B' in the
                    // layout, and XNA's ContentManager hands back the already-loaded asset for a
                    // name it has loaded before.
                    return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/test_bat"), TileCollision.Passable);

                // 'C' - Left part of Green Grass Cap / Snow cap / Track end left / Portal block
                case 'C':
                    // Levels 4–6 and 13–15 both resolve to SnowGrassCap1, while 7–9 get the left
                    // track end. Level 19 alone gets portal_block with Platform collision. Level
                    // 18 is not named here, so it falls to GreenGrassCapLeft, as do 0–3, 10–12, 16
                    // and 17.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("SnowGrassCap1", TileCollision.Impassable);

                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("track_endoflineLeft", TileCollision.Impassable);
                        
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("SnowGrassCap1", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 19)
                        return LoadTile("portal_block", TileCollision.Platform);

                    else return LoadTile("GreenGrassCapLeft", TileCollision.Impassable);


                // 'D' - Frozen water left / Lava corner left / Clothesline / Dirty blue block
                case 'D':
                    // The collision kind changes with the branch: Ice for the frozen water of
                    // levels 4–6 and Lava for the animated corner of 7–9. Levels 10–12 and 18–19
                    // get Passable decoration. The fallback, reached by 0–3 and 13–17, is snowman
                    // with Impassable collision.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("frozenwaterLeft", TileCollision.Ice);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/lava_corner_left"), TileCollision.Lava);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("clothesline", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("blue_block_dirty", TileCollision.Passable);
                    else return LoadTile("snowman", TileCollision.Impassable);

                // 'E' - Right water edge of Islands / Robotropolis artillery
                case 'E':
                    // Level 3 is tested first and gets robotSpawn as Passable decoration. The
                    // water-edge branch names 1, 2, 4, 5, 10 and 11 individually, so levels 6 and
                    // 12 skip it. They land on the snowman fallback together with 0, 7, 8, 9 and
                    // 17.
                    if (GameplayScreen.currentLevelNum == 3)
                        return LoadTile("robotSpawn", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 4
                        || GameplayScreen.currentLevelNum == 5
                        || GameplayScreen.currentLevelNum == 10
                        || GameplayScreen.currentLevelNum == 11)
                        return LoadTile("Water_right_edge", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("mountainWaterRight", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("right_coral", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("gears", TileCollision.Passable);
                    else return LoadTile("snowman", TileCollision.Impassable);

                // 'F' - Frozen water right / Lava corner right / Lava glow
                case 'F':
                    // This mirrors 'D', with the right-hand frozen water and lava corner. For
                    // levels 18 and 19 it loads the animated lava_glow_top texture with
                    // TileCollision.Lava, while 'P' loads the same texture with LavaTop. Which
                    // character the layout uses therefore sets how the glow collides.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("frozenwaterRight", TileCollision.Ice);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/lava_corner_right"), TileCollision.Lava);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("4_wide_top", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/lava_glow_top"), TileCollision.Lava);
                    else return LoadTile("snowman", TileCollision.Impassable);
                
                // 'G' - Green Tech Girders / Snow Girders
                case 'G':
                    // Level 0 and levels 4–6 share woodbeam as a Platform, and 13–15 repeat that
                    // same result in a separate branch. Train track in 7–9 is Impassable rather
                    // than Platform. The girder fallback covers 1–3 and 16, since 17 and 18–19
                    // each have their own girder asset.
                    if (GameplayScreen.currentLevelNum == 0
                        || GameplayScreen.currentLevelNum == 4
                        || GameplayScreen.currentLevelNum == 5
                        || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("woodbeam", TileCollision.Platform);
                    else if(GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("trainTrack", TileCollision.Impassable);
                    else if(GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("bridge_tile", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("woodbeam", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("silverGirder", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("blueGirder", TileCollision.Platform);
                    else
                        return LoadTile("girder", TileCollision.Platform);

                // 'H' - Level Terrain ladder
                case 'H':
                    // The collision is Ladder in both branches, so climbing behaves the same
                    // everywhere and only the picture changes between rope_ladder for 10–12 and
                    // ladder for the rest.
                    if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("rope_ladder", TileCollision.Ladder);
                    else return LoadTile("ladder", TileCollision.Ladder);

                // 'I' - Artifacts
                case 'I':
                    // Artifacts get their grid position and need no level test here. Any choice
                    // that depends on the level happens inside LoadArtifactTile, if it makes one.
                    return LoadArtifactTile(x, y);

                // 'J' - "Bosses"
                case 'J':
                    // These are separate if statements rather than an else-if chain, but each
                    // returns, so the effect is the same: the first matching level number wins.
                    // Only levels 3, 6, 9, 12, 15 and 19 produce a boss. A 'J' in any other
                    // level's layout becomes an Impassable snowman.
                    if (GameplayScreen.currentLevelNum == 3) 
                        return LoadBossTile(x, y, "Level1Boss", 1);
                    // Level 6 passes the same trailing argument, 1, as level 3; only the asset
                    // name differs.
                    if (GameplayScreen.currentLevelNum == 6)
                        return LoadBossTile(x, y, "Level2Boss", 1);
                    // Level 9 is the last level here to pass 1 as the trailing argument.
                    if (GameplayScreen.currentLevelNum == 9)
                        return LoadBossTile(x, y, "Level3Boss", 1);
                    // From level 12 on, the trailing argument passed to LoadBossTile changes from
                    // 1 to 6.
                    if (GameplayScreen.currentLevelNum == 12)
                        return LoadBossTile(x, y, "Level4Boss", 6);
                    // Level 15 passes 6, like level 12.
                    if (GameplayScreen.currentLevelNum == 15)
                        return LoadBossTile(x, y, "Level5Boss", 6);
                    // Because this if owns the else below, any level other than the six boss
                    // levels reaches the snowman. The earlier ifs have already returned for their
                    // own levels.
                    if (GameplayScreen.currentLevelNum == 19)
                        return LoadBossTile(x, y, "ShadowBoss", 6); // The Shadow Robot
                    else 
                        return LoadTile("snowman", TileCollision.Impassable);
                        

                // 'K' - Level Props
                case 'K':
                   // Level 6 alone gets pipeRight, which pairs with the pipeLeft that 'Q' gives
                   // level 6. Levels 13–15 use LoadVarietyTile with base name tree and a count of
                   // 2 instead of a single asset. Levels 4 and 5, along with 0–3 and 17, fall
                   // through to whiteBlockBroken, the only Impassable result in this case.
                   if (GameplayScreen.currentLevelNum == 6) 
                       return LoadTile("pipeRight", TileCollision.Passable);
                   
                   else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                       return LoadTile("mine_cart", TileCollision.Impassable);

        
                   else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                       return LoadTile("village_hut", TileCollision.Passable); 
                    
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadVarietyTile("tree", 2, TileCollision.Passable);
                    
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("panel_tile", TileCollision.Passable);

                   else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                       return LoadTile("shadow_pipe", TileCollision.Passable);
                      
                    
                   else return LoadTile("whiteBlockBroken", TileCollision.Impassable);

                // 'L' - Enemy Spawn - Hammerbot
                case 'L':
                    // Each level group gets its first enemy type from a different loader, all
                    // passed the grid position, a name and a trailing number. Lavaman is the only
                    // one called with 6 rather than 1. Level 9 is absent from the Lavaman branch,
                    // and 0, 16 and 9 all end at the Hammerbot fallback. The 18–19 branch returns
                    // the same Hammerbot call as that fallback.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadHammerbotTile(x, y, "Hammerbot", 1);

                    else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadMonsterTile(x, y, "Monster", 1);

                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8) 
                        return LoadLavamanTile(x, y, "Lavaman", 6);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTikiTile(x, y, "Tiki", 1);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadSherpaTile(x, y, "Sherpa", 1);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadCollectorTile(x,y, "Collector", 1);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadHammerbotTile(x, y, "Hammerbot", 1);


                    else return LoadHammerbotTile(x, y, "Hammerbot", 1);

                // 'M' - Level ground blocks
                case 'M':
                    // Farm Crates
                    if (GameplayScreen.currentLevelNum == 0)
                        return LoadVarietyTile("crate", 2, TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("frozenwater", TileCollision.Ice);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("woodbeam", TileCollision.Impassable); 
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("tile", TileCollision.Impassable); 
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("whiteBlock", TileCollision.Impassable); 
                    else return LoadTile("ground_tile", TileCollision.Impassable);
                    

                // 'N' - Wood Poles & Beams & Loft beams & AC
                case 'N':
                    // Level 0 gets wood_pole, 1–3 pillar, 10–12 vines and 13–15 a green steel
                    // beam, all Impassable. Levels 17 and 18–19 are tested separately but load the
                    // same steel_beam_blue. The fallback, reached by 4–9, is steel_beam_burnt and
                    // is Passable, unlike every other branch in this case.
                    if (GameplayScreen.currentLevelNum == 0)
                        return LoadTile("wood_pole", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadTile("pillar", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("vines", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("steel_beam_green", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("glass_impass", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("steel_beam_blue", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("steel_beam_blue", TileCollision.Impassable);

                    else return LoadTile("steel_beam_burnt", TileCollision.Passable);

                // 'O' - Pop Up Platforms 
                case 'O':
                    // Every level uses the same asset for this character, and Popup is the only
                    // collision kind here that no other character produces.
                    return LoadTile("pop_up", TileCollision.Popup);

                // 'P' - Snowman / Lava glow / Level decorations / Left part of Green Grass Cap
                case 'P':
                    // Level 19 is named in the lava-glow branch, so it gets the animated LavaTop
                    // tile. The later 18–19 branch is therefore only ever reached by level 18.
                    // Levels 13–15 are tested on their own, but they get the same
                    // GreenGrassCapLeft as the final branch, which covers 0–3.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6) 
                        return LoadTile("snowman", TileCollision.Passable);

                    else if (GameplayScreen.currentLevelNum == 7 
                        || GameplayScreen.currentLevelNum == 8 
                        || GameplayScreen.currentLevelNum == 9
                        || GameplayScreen.currentLevelNum == 19)
                        return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/lava_glow_top"), TileCollision.LavaTop);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("3_wide_base", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("GreenGrassCapLeft", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("porthole_tile", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("statue_3x4", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("shadow_tile_piping", TileCollision.Passable);
                    else
                        return LoadTile("GreenGrassCapLeft", TileCollision.Impassable);

                // 'Q' - Icicle / Pipe left / Lava vat / Level decorations / Green grass
                case 'Q':
                    // Levels 4 and 5 get IceSickle0, and level 6 is split off to pipeLeft, which
                    // matches 'K' giving level 6 pipeRight. Levels 13–15 and the fallback for 0–3
                    // both load GreenGreenGrass as Impassable. Every other branch is Passable
                    // decoration.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5)
                        return LoadTile("IceSickle0", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 6)
                        return LoadTile("pipeLeft", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("lava_vat", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("3_wide_top", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("GreenGreenGrass", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("rust_tile", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("3_tallPillar", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("shadow_tile_tubes", TileCollision.Passable);
                    else return LoadTile("GreenGreenGrass", TileCollision.Impassable);

                // 'R' - Enemy Spawn - second enemy type of each level
                case 'R':
                    // This picks the second enemy type for each group. Level 0 is the only level
                    // tested here that 'L' never names, so a Cop appears there only through 'R'.
                    // Levels 18–19 reuse the Tiki loader used by 10–12. Level 9 has no entry, so
                    // an 'R' there falls through to Wrenchbot, the same enemy as levels 1–3.
                    if (GameplayScreen.currentLevelNum == 0)
                        return LoadCopTile(x, y, "Cop", 1);
                    else if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadWrenchbotTile(x, y, "Wrenchbot", 1);
                    else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadSnowplowTile(x, y, "Snowplow", 1);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8)
                        return LoadMinecartTile(x, y, "Minecart", 1);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadPygmyTile(x, y, "Pygmy", 1);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadRocketTile(x, y, "Rocket", 1);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadSnorkelTile(x, y, "Snorkel", 1);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadFlybotTile(x, y, "Flybot", 1);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTikiTile(x, y, "Tiki", 1);
                    else return LoadWrenchbotTile(x, y, "Wrenchbot", 1);

                // 'S' - Enemy Spawn - third enemy type of each level
                case 'S':
                    // This picks the third enemy type. Levels 18–19 reuse the Cop loader that 'R'
                    // uses for level 0. Levels 0, 9 and 16 have no branch, so an 'S' placed there
                    // produces a Sniperbot, the same as levels 1–3.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadSniperbotTile(x, y, "Sniperbot", 1);
                    else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadEskimoTile(x, y, "Eskimo", 1);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8)
                        return LoadGasmaskTile(x, y, "Gasmask", 1);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadMonkeeTile(x, y, "Monkee", 1);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadClimberTile(x, y, "Climber", 1);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTrashbotTile(x, y, "Trashbot", 1);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadCopTile(x, y, "Cop", 1);
                    else return LoadSniperbotTile(x, y, "Sniperbot", 1);

                // 'T' - Mine cart side / Level decorations / Right part of Green Grass Cap
                case 'T':
                    // Levels 7 and 8 get mine_cart_side, and level 9 falls through to the grass
                    // cap. The fallback GreenGrassCapRight is the only Impassable result; every
                    // named branch is Passable decoration. For example, a 'T' in level 13 loads
                    // GreenGrassCapRight and blocks movement.
                    if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8)
                        return LoadTile("mine_cart_side", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("4_wide_base", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("patch_tile", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("sky_fan", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("crossbarBlueRight2", TileCollision.Passable);
                    else return LoadTile("GreenGrassCapRight", TileCollision.Impassable);

                // 'U' - Steel beams
                case 'U':
                    // Both branches are Passable, so steel beams drawn with 'U' never block the
                    // player, unlike the Impassable beams 'N' gives most levels.
                    if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("steel_beam_rusty", TileCollision.Passable);
                    else return LoadTile("steel_beam", TileCollision.Passable);

                // 'V' - Right part of Green Grass Cap / Snow cap / Track end right
                case 'V':
                    // The snow cap tests list levels 4–6 and 13–15 individually in one branch,
                    // matching the pairing 'C' uses for SnowGrassCap1. Level 16 gets Passable
                    // wall_tile, and 18–19 the blue crossbar. The rest, 0–3, 10–12 and 17, get
                    // GreenGrassCapRight.
                    if (GameplayScreen.currentLevelNum == 4
                        || GameplayScreen.currentLevelNum == 5
                        || GameplayScreen.currentLevelNum == 6
                        || GameplayScreen.currentLevelNum == 13
                        || GameplayScreen.currentLevelNum == 14
                        || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("SnowGrassCap2", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("track_endoflineRight", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("wall_tile", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("crossbarBlueLeft2", TileCollision.Passable);
                    else return LoadTile("GreenGrassCapRight", TileCollision.Impassable);

                // 'W' - Water
                case 'W':
                    // Water uses the same asset and the Water collision kind in every level, so
                    // any level-specific look has to come from the edge characters 'E' and '5'.
                    return LoadTile("Water", TileCollision.Water);

                // 'X' - Exit
                case 'X':
                    // The exit gets its position and no level test here.
                    return LoadExitTile(x, y);

                // 'Y' - Rocks / Barrels / Gas tank
                case 'Y':
                    // Levels 4, 5, 7, 8 and 13–15 all call LoadVarietyTile with base name rock and
                    // a count of 3, across two separate branches. Levels 6 and 9 are not listed,
                    // so they take the Barrel call with a count of 2, along with 0–3, 16 and 17.
                    if (GameplayScreen.currentLevelNum == 4
                        || GameplayScreen.currentLevelNum == 5
                        || GameplayScreen.currentLevelNum == 7
                        || GameplayScreen.currentLevelNum == 8)
                        return LoadVarietyTile("rock", 3, TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("barrels_vase", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadVarietyTile("rock", 3, TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("shadow_gas_tank", TileCollision.Passable);
                    else return LoadVarietyTile("Barrel", 2, TileCollision.Passable);

                // 'Z' - Ground: ship floor / snow grass / wall grate / green grass
                case 'Z':
                    // Levels 4–6 and 13–15 share SnowGrass in two separate branches. Levels 7–9
                    // get wall_grate as Passable, so a 'Z' there does not act as ground. The
                    // fallback loads GreenGreenGrass as Impassable.
                    if (GameplayScreen.currentLevelNum == 0)
                        return LoadTile("ship_floor", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("SnowGrass", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("wall_grate", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("SnowGrass", TileCollision.Impassable);
                    else return LoadTile("GreenGreenGrass", TileCollision.Impassable);

                // '1' - Player start
                case '1':
                    // The start tile receives its grid position so the loader can tie the player's
                    // start to this cell.
                    return LoadStartTile(x, y);

                // '2' - Level border
                case '2':
                    // The border is Impassable and the same in every level.
                    return LoadTile("border", TileCollision.Impassable);

                // '3' - Right mountain / rock floor edges, shadow vent
                case '3':
                    // For the mountain levels 13–15 this is the right edge, and 16 and 18–19 swap
                    // in Passable decoration. Every other level, 17 included, gets rockfloorRight,
                    // which pairs with rockfloorLeft from '9' and rockfloor from 'A'.
                    if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("mountainRight", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("3_wideWater", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("shadow_vent", TileCollision.Passable);
                    else return LoadTile("rockfloorRight", TileCollision.Impassable);

                // '4' - Trees / branches / water decorations / Lava flow
                case '4':
                    // Levels 4–6 and 13–15 share winter_tree in two separate branches. Levels 16
                    // and 17 load 4_wideWater while 18–19 load 3_wideWater, the same asset '3'
                    // gives level 16. The fallback, reached by 0–3 and 7–9, is the animated
                    // lava_flow texture with Lava collision, so this character is harmful only in
                    // those levels.
                    if (GameplayScreen.currentLevelNum == 4 || GameplayScreen.currentLevelNum == 5 || GameplayScreen.currentLevelNum == 6)
                        return LoadTile("winter_tree", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("branch2_left", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("winter_tree", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 16 || GameplayScreen.currentLevelNum == 17)
                        return LoadTile("4_wideWater", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("3_wideWater", TileCollision.Passable); 
                    else
                        return LoadAnimatedTile(x, y, Content.Load<Texture2D>("AnimatedTiles/lava_flow"), TileCollision.Lava);

                // '5' - robotropolis artillery, "Water" edges for islands, shadow robot pop up, level props: trash chute 
                case '5':
                    // Level 3 gets robotSpawnLeft, which pairs with robotSpawn from 'E'. In levels
                    // 18 and 19 this character places a Flybot enemy rather than scenery. The
                    // fallback Water_left_edge covers every level not named, including ones that
                    // 'E' sends to snowman instead of a water edge.
                    if (GameplayScreen.currentLevelNum == 3)
                        return LoadTile("robotSpawnLeft", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("mountainWaterLeft", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 16)
                        return LoadTile("left_coral", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("trash_chute", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadFlybotTile(x, y, "Flybot", 1);


                    else return LoadTile("Water_left_edge", TileCollision.Impassable);

                // '6' - level props: rock cliff / stalagmites 
                case '6':
                    // Like 'J' and '7', these are separate ifs, each of which returns, so the
                    // first matching level wins.
                    if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("branch2_right", TileCollision.Passable);
                    // Levels 13–15 get rock_big as Passable decoration.
                    if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("rock_big", TileCollision.Passable);
                    // The else belongs only to this if: any level other than 18 or 19 that got
                    // past the two ifs above, for example level 4, gets stalagmites. Levels 18 and
                    // 19 place a Climber enemy, the same loader 'S' uses for 13–15.
                    if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadClimberTile(x, y, "Climber", 1);
                    else return LoadTile("stalagmites", TileCollision.Passable);

                 // '7' - Intact Rafter Beam End
                case '7':
                    // Levels 1–3 and 17 share cross_bar_right. All four branches in this case are
                    // Passable, so the beam end is decoration in every level.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3
                        || GameplayScreen.currentLevelNum == 17)
                        return LoadTile("cross_bar_right", TileCollision.Passable);
                    // Levels 10–12 get right_branch.
                    if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("right_branch", TileCollision.Passable);
                    // The else only attaches to this if, but the earlier ifs have already
                    // returned, so the wooden crossbeam goes to every level not named above: 0,
                    // 4–9, 13–16.
                    if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("crossbarBlueRight", TileCollision.Passable);
                    else return LoadTile("wood_crossbeamRight", TileCollision.Passable);

                 // '8' - Intact Rafter Beam End
                case '8':
                    // This mirrors '7' with left-hand assets. The level groups are the same, so a
                    // '7' and '8' placed side by side always come from one matching set.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3
                        || GameplayScreen.currentLevelNum == 17)
                        return LoadTile("cross_bar_left", TileCollision.Passable);
                    // Levels 10–12 get left_branch.
                    if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("left_branch", TileCollision.Passable);
                    // The blue left crossbar goes to 18–19, and the wooden left crossbeam to every
                    // other level not named above.
                    if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("crossbarBlueLeft", TileCollision.Passable);
                    else return LoadTile("wood_crossbeamLeft", TileCollision.Passable);

                // '9' - Left mountain / rock floor edges, shadow AC
                case '9':
                    // This is the left-hand partner of '3'. Levels 13–15 get mountainLeft and
                    // 18–19 get Passable shadow_ac, where '3' gives shadow_vent. Level 16 has no
                    // branch here, so it gets rockfloorLeft, even though '3' gives it a water
                    // decoration.
                    if (GameplayScreen.currentLevelNum == 13 || GameplayScreen.currentLevelNum == 14 || GameplayScreen.currentLevelNum == 15)
                        return LoadTile("mountainLeft", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("shadow_ac", TileCollision.Passable);
                    else return LoadTile("rockfloorLeft", TileCollision.Impassable);

                // '0' - Apples
                case '0':
                        // Apples get their grid position and, like artifacts, no level test here.
                        return LoadAppleTile(x, y);


                // '.' - walkable
                case '.':
                    // This is the only tile built directly, with a null texture and no content
                    // load, so empty cells cost no asset lookup. Code that draws tiles has to
                    // allow for a null texture.
                    return new Tile(null, TileCollision.Passable);

                // '*' - Checkpoint
                case '*':
                    // Every checkpoint starts with the red asset and the Checkpoint collision
                    // kind, whatever the level.
                    return LoadTile("checkpointRed", TileCollision.Checkpoint);

                // '[' - Left part of Tech Girder / Right part of snow girder cap
                case '[':
                    // The caps are Platform in most groups. Levels 7–9 use Impassable track ends,
                    // and 10–12 use a Passable broken bridge end, which does not support the
                    // player the way the Platform ']' partner does. The fallback woodbeamLeft
                    // covers 0, 4–6 and 13–16.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadTile("girder_cap", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                         return LoadTile("trainTrackLeft", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("broken_bridge_left", TileCollision.Passable);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("silverGirderLeft", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("blueGirderLeft", TileCollision.Platform);
                    else return LoadTile("woodbeamLeft", TileCollision.Platform);

                // ']' - Right part of Tech Girder / Right part of snow girder cap
                case ']':
                    // This mirrors '[' except for levels 10–12, where broken_bridge_right is a
                    // Platform while broken_bridge_left is Passable. A bridge drawn with both ends
                    // is therefore only walkable on its right end.
                    if (GameplayScreen.currentLevelNum == 1
                        || GameplayScreen.currentLevelNum == 2
                        || GameplayScreen.currentLevelNum == 3)
                        return LoadTile("girder_cap_right", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9)
                        return LoadTile("trainTrackRight", TileCollision.Impassable);
                    else if (GameplayScreen.currentLevelNum == 10 || GameplayScreen.currentLevelNum == 11 || GameplayScreen.currentLevelNum == 12)
                        return LoadTile("broken_bridge_right", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 17)
                        return LoadTile("silverGirderRight", TileCollision.Platform);
                    else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
                        return LoadTile("blueGirderRight", TileCollision.Platform);
                    else return LoadTile("woodbeamRight", TileCollision.Platform);

                // '!' - Direction indiciator left
                case '!':
                        // Only a leftward indicator has a character. It is Passable and the same
                        // in every level.
                        return LoadTile("west", TileCollision.Passable);

                // '@' - Robot head announcer during the Blast Miners
                case '@':
                    // The four announcer characters take no level test. The layout file alone
                    // decides which of announcerA to announcerD appears, and all are Passable.
                    return LoadTile("announcerA", TileCollision.Passable);
                // '#' - Robot head announcer during the Robotropolis Reclamation
                case '#':
                    // This one loads announcerB.
                    return LoadTile("announcerB", TileCollision.Passable);

                // '$' - Robot head announcer during the Shadow Robot
                case '$':
                    // This one loads announcerC.
                    return LoadTile("announcerC", TileCollision.Passable);

                // '%' - Robot head announcer during the Subzero Wastelands
                case '%':
                    // This one loads announcerD.
                    return LoadTile("announcerD", TileCollision.Passable);

                // '^' - Police Barricade
                case '^':
                    // The barricade is Impassable and looks the same in every level.
                    return LoadTile("flagBarricade", TileCollision.Impassable);

                // Unsupported tile character
                default:
                    // The message names the character and its grid position, so a bad layout can
                    // be found directly. For example, a lowercase 'a' at x 3, y 7 raises
                    // "Unsupported tile type character 'a' at position 3, 7." Because the
                    // exception is thrown rather than a fallback tile being returned, one stray
                    // character stops the whole level from loading.
                    throw new NotSupportedException(String.Format(
                        "Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
                        
            }
        }
    } 
       #endregion
} 
