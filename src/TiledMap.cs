/*
 * Builds, loads and draws a 2D tile world: MapData holds one tile id per cell and DamageData a
 * parallel byte per cell, both row-major at index y*MapWidth+x. Generate allocates a 128×128 map,
 * and GenerateMap runs MakeNoise over two work arrays. MakeNoise turns fractal noise into height
 * bands, blurs them, maps them to tile ids, adds shore transition tiles, two bases, tree patches
 * and scattered decorations, then the result is copied into MapData. Load instead fills MapData
 * from a file. Draw, DrawDamage and DrawWater each fill a SampleTiledMap vertex buffer with the
 * tiles within Radius of a world pixel position and draw it through SampleDraw with a camera
 * matrix. Draw and DrawDamage rebuild only when the view crosses into another tile or SetDamage
 * clears their cached position.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;

namespace BlueSkies
{
    public class TiledMap
    {
        //
        // level creation data (don't change any of this)
        //
        float[,] boxBlur;                                      // the blur for tiles
        /// <summary>
        /// Centre-weighted kernel whose weights sum to 1.0 (4×0.045 + 4×0.122 + 0.332); Convolve
        /// reads boxBlur, not this array.
        /// </summary>
        float[,] gaussianBlur;                                 // the blur for tiles

        /// <summary>
        /// Static, so it is shared by every instance and replaced with a fresh four-entry array by
        /// each constructor; MakeNoise fills entries 0 and 1 with base pixel positions.
        /// </summary>
        public static Vector2[] BaseList;                              // a list of the generated base locations

        const int kInitialVelocity = 100;                           // initial velocity range for spaceship
        /// <summary>
        /// Grayscale band edges for MakeNoise, tested in ascending order with "&lt;", so a value in
        /// [SEA_LEVEL, BEACH_LEVEL), e.g. 60, becomes band 3.
        /// </summary>
        private const int REALLY_DEEP_SEA_LEVEL = 24;
        private const int DEEP_SEA_LEVEL = 42;
        private const int SEA_LEVEL = 48;
        private const int BEACH_LEVEL = 90;
        private const int GRASS_LEVEL = 130;
        private const int GRASS_LEVEL2 = 150;
        private const int MOUNTAIN_LEVEL = 170;
        private const int HIGHEST_LEVEL = 230;
        /// <summary>
        /// Tile ids that bands 0–8 become. LEVEL7 and LEVEL8 are both 82, so bands 7 and 8 give the
        /// same tile. LEVEL0 also fills cells outside the map when drawing.
        /// </summary>
        private const int LEVEL0 = 13;
        private const int LEVEL1 = 16;
        private const int LEVEL2 = 19;
        private const int LEVEL3 = 44;
        private const int LEVEL4 = 73;
        private const int LEVEL5 = 76;
        private const int LEVEL6 = 79;
        private const int LEVEL7 = 82;
        private const int LEVEL8 = 82;

        /// <summary>
        /// Indexed by band number (0–8) to turn a smoothed band value into a tile id, e.g. band 5
        /// gives LEVEL5 = 76.
        /// </summary>
        int[] TileNumbers = {
            LEVEL0,
            LEVEL1,
            LEVEL2,
            LEVEL3,
            LEVEL4,
            LEVEL5,
            LEVEL6,
            LEVEL7,
            LEVEL8,
        };

        /// <summary>
        /// Finished tile ids, one byte per cell, row-major; DamageData has the same size and
        /// layout, and Allocate replaces both.
        /// </summary>
        byte[] MapData;                                      // the map
        byte[] DamageData;

        /// <summary>
        /// Generation work arrays, allocated and released by GenerateMap. During the shore passes
        /// map is a fixed snapshot that is only read, while smoothmap takes every write and ends up
        /// copied into MapData.
        /// </summary>
        byte[] map;                                      // the map
        byte[] smoothmap;                                      // a copy of the map


        // map size
        public int MapWidth;                    // the width of the background map
        public int MapHeight;                   // the height

        public int TileWidth;                   // the width of a tile
        public int TileHeight;                  // the height of a tile

        /// <summary>
        /// Multiplies TileWidth and TileHeight to give the on-screen tile size in Draw and
        /// DrawDamage; DrawWater multiplies a fixed 40 by it instead.
        /// </summary>
        public int TileScale;                   // the scale of the tiles

        /// <summary>
        /// Quad buffers for the three draw methods; each NumXxx field holds six times the number of
        /// quads last written, and is assigned to NumVert before drawing.
        /// </summary>
        public SampleTiledMap Map;
        int NumTiles;

        public SampleTiledMap DamageMap;
        int NumDamageTiles;
        /// <summary>
        /// Tile position the damage buffer was last built for; -1 never equals a computed tile
        /// index for a non-negative world position, so it forces a rebuild.
        /// </summary>
        int DamageLastWorldX = -1;
        int DamageLastWorldY = -1;

        int LastWorldX = -1;
        int LastWorldY = -1;

        public SampleTiledMap WaterMap;
        int NumWaterTiles;
        int WaterLastWorldX = -1;
        int WaterLastWorldY = -1;
        /// <summary>
        /// Full strength value used for the per-corner water colours in DrawWater.
        /// </summary>
        private static float ALPHALEVEL = 1.0f;

        public GameTexture TileTexture;
        public GameTexture DamageTexture;

        public TiledMap()
        {
            // Replaces the shared static BaseList, so constructing a second TiledMap discards base
            // positions found by an earlier one.
            BaseList = new Vector2[4];
            //
            // level creation data
            //
            boxBlur = new float[,]
            {
              {1.0f/9.0f, 1.0f/9.0f, 1.0f/9.0f},
              {1.0f/9.0f, 1.0f/9.0f, 1.0f/9.0f},
              {1.0f/9.0f, 1.0f/9.0f, 1.0f/9.0f}
            };

            gaussianBlur = new float[,]
            {
              {0.045f, 0.122f, 0.045f},
              {0.122f, 0.332f, 0.122f},
              {0.045f, 0.122f, 0.045f}
            };

        }

        // set a map tile
        public void SetTile(int x, int y, byte tile)
        {
            // No bounds check: an x of MapWidth on row 0 lands on cell (0, 1), and only an index
            // past the array throws.
            MapData[y * MapWidth + x] = tile;
        }

        // get a map tile
        public byte GetTile( int x, int y )
        {
            return MapData[ y*MapWidth + x];
        }

        // set a damage value
        public void SetDamage(int x, int y, byte damage)
        {
            // Out-of-range coordinates are ignored silently rather than throwing, unlike GetDamage
            // and SetTile.
            if (x < 0) return;
            if (y < 0) return;
            if (x >= MapWidth) return;
            if (y >= MapHeight) return;


            DamageData[y * MapWidth + x] = damage;

            // Draw adds an offset to damaged tiles and DrawDamage draws only damaged cells, so
            // changing any damage byte must force both cached buffers to rebuild; the water
            // position is reset as well.
            DamageLastWorldX = -1;
            DamageLastWorldY = -1;
            LastWorldX = -1;
            LastWorldY = -1;
            WaterLastWorldX = -1;
            WaterLastWorldY = -1;
        }

        // get a damage value
        public byte GetDamage(int x, int y)
        {
            // No bounds check; Draw and DrawDamage call it only for cells inside the map.
            return DamageData[y * MapWidth + x];
        }

        // get the raw tile without checking the bounds
        public byte GetTileRaw( int x, int y )
        {
            // Reads the generation snapshot, so this and the other raw and smooth accessors work
            // only while GenerateMap is running; afterwards the arrays are null.
            return map[y * MapWidth + x];
        }

        // get a smooth tile
        public byte GetSmoothTile(int x, int y)
        {
            return smoothmap[y * MapWidth + x];
        }

        // set the raw tile without checking the bounds
        public void SetTileRaw(int x, int y, byte tile)
        {
            map[y * MapWidth + x] = tile;
        }

        // set a smooth tile
        public void SetSmoothTile(int x, int y, byte tile)
        {
            // Writes into the array that becomes MapData, so each shore, base, patch and
            // decoration pass lands here.
            smoothmap[y * MapWidth + x] = tile;
        }

        // allocate the tilemap
        public void Allocate(int width, int height)
        {
            // Both arrays start as all zeros. Load and GenerateMap require this call first because
            // they write into MapData at width*height.
            int size = width * height;

            MapWidth = width;
            MapHeight = height;

            MapData = new byte[size];
            DamageData = new byte[size];

            // Fixed 40-pixel tiles; MakeBases and DrawWater use the same literal 40 for pixel
            // positions.
            TileWidth = 40;
            TileHeight = 40;
            TileScale = 1;
        }

        // free the tilemap
        public void Free()
        {
            // After this, every Get/Set and draw call that reads these arrays throws until
            // Allocate runs again.
            MapData = null;
            DamageData = null;
        }

        // ************************************************************************
        // ***   Create the Backgrounds for the entire screen
        // ************************************************************************

        // make the backgrounds for the level
        public void CreateBackgrounds()
        {
            // Fills DamageData for every cell from MapData: listed tile ids get a random value
            // from a tile-specific range, others get 0. It needs MapData loaded or generated first
            // and draws from the shared BlueSkiesGame.randNum.
            int x, y;
            byte tile1;
            int bkg = 0;

            for (y = 0; y < MapHeight; y++)
            {
                for (x = 0; x < MapWidth; x++)
                {
                    tile1 = GetTile(x, y);

                    bkg = 0;

                    // Next(n) returns 0..n-1, so tile 13 gets 0–13, tile 18 gets 14–17 and tile 30
                    // gets 18–19. A 0 result leaves the cell undamaged, and a 1 makes DrawDamage
                    // draw it.
                    if (tile1 == 13) bkg = BlueSkiesGame.randNum.Next (14);
                    if (tile1 == 18) bkg = BlueSkiesGame.randNum.Next(4)+14;
                    if (tile1 == 30) bkg = BlueSkiesGame.randNum.Next(2)+18;

                    // Tile 6 gets 20–22; the tile ids tested are all distinct, so at most one
                    // branch sets bkg for a cell.
                    if (tile1 == 6) bkg = BlueSkiesGame.randNum.Next(3) + 20; // darkgrass 30*2
                    // These nine ids get 23 or 24.
                    if (tile1 == 3 ||
                        tile1 == 4 ||
                        tile1 == 5 ||
                        tile1 == 7 ||
                        tile1 == 15 ||
                        tile1 == 17 ||
                        tile1 == 27 ||
                        tile1 == 28 ||
                        tile1 == 29 ) bkg = BlueSkiesGame.randNum.Next(2) + 23; // deep sea 30

                    // These nine ids get 25–32.
                    if (tile1 == 0 ||
                        tile1 == 1 ||
                        tile1 == 2 ||
                        tile1 == 12 ||
                        tile1 == 14 ||
                        tile1 == 16 ||
                        tile1 == 24 ||
                        tile1 == 25 ||
                        tile1 == 26 ) bkg = BlueSkiesGame.randNum.Next(8) + 25; // forest 30*6,30*7] land near seas
                    
                    // Tile 32 gets 33–34 and tile 19 gets 35–39; any id not listed keeps bkg = 0.
                    if (tile1 == 32) bkg = BlueSkiesGame.randNum.Next(2) + 33;   // mountains 30*4,30*5
                    if (tile1 == 19) bkg = BlueSkiesGame.randNum.Next(5) + 35; // sand 30*8,30*9,30*10,30*11,30*12
                    // Writes every cell, including zeros, so earlier damage is overwritten. Each
                    // call also clears the draw caches.
                    SetDamage(x, y, (byte)bkg);

                }
            }
        }


        /// <summary>
        /// Scans the whole map in row-major order for tile 20 and returns its cell coordinates, not
        /// pixels. The last match, the lowest then rightmost, wins; with no match the result is (0,
        /// 0).
        /// </summary>
        public Vector2 FindStartingPoint()
        {
            Vector2 Pos = new Vector2(0, 0);
            int x, y;
            byte tile1;

            for (y = 0; y < MapHeight; y++)
            {
                for (x = 0; x < MapWidth; x++)
                {
                    tile1 = GetTile(x, y);

                    if (tile1 == 20)
                    {
                        Pos.X = x;
                        Pos.Y = y;
                    }
                }
            }

            return (Pos);

        }


        // ************************************************************************
        // ***   load a map from disk into memory
        // ************************************************************************

        // load a map from disk
        public void Load(String filename)
        {
            int width, height;
            byte headersize;
            byte mapversion;

            byte br;
            byte[] magicnumber = new byte[7];

            // The file name is resolved under the /Application/ directory; a missing file throws
            // from the FileStream constructor.
            String filenamepath = "/Application/" + filename;

            System.IO.FileStream pSrc;

            pSrc = new System.IO.FileStream(filenamepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            // The seven identifying bytes are read only to move past them.
            for (int i = 0; i < 7; i++) magicnumber[i] = (byte)pSrc.ReadByte();       // "CISMMAP"
            // This byte selects the header layout: 0x42 means one-byte width and height, anything
            // else two-byte little-endian values.
            br = (byte)pSrc.ReadByte();                     // CR

            // oops - the specification is wrong - support old format as well as new.
            if (br == 0x42)
            {
                // One-byte sizes limit the map to 255×255.
                width = (byte)pSrc.ReadByte();
                height = (byte)pSrc.ReadByte();
            }
            else
            {
                int w1;
                int w2;
                w1 = pSrc.ReadByte();
                w2 = pSrc.ReadByte();
                // Low byte first: bytes 0x80, 0x00 give 0×256 + 128 = 128.
                width = w2 * 256 + w1;

                w1 = (byte)pSrc.ReadByte();
                w2 = (byte)pSrc.ReadByte();
                height = w2 * 256 + w1;
            }

            // The header size and version bytes are read and not used further, so the map data is
            // taken to start right after them.
            headersize = (byte)pSrc.ReadByte();
            mapversion = (byte)pSrc.ReadByte();

            // Sizes MapData and DamageData from the header and resets tile size to 40×40;
            // DamageData stays all zeros.
            Allocate(width, height);

            // read in the map data
            int count = pSrc.Read(MapData, 0, width * height);

            // Read may return fewer than width*height bytes; any cells not filled keep tile 0.
            pSrc.Close();

            return;
        }

        /// <summary>
        /// Stamps the four base tiles 132–135 as a 2×2 block with (x, y) at the top-left. It writes
        /// into smoothmap without bounds checks, so x+1 and y+1 must lie inside the map.
        /// </summary>
        public void MakeBase(int x, int y)
        {
            SetSmoothTile(x + 0, y + 0, 132);
            SetSmoothTile(x + 1, y + 0, 133);
            SetSmoothTile(x + 0, y + 1, 134);
            SetSmoothTile(x + 1, y + 1, 135);
            return;
        }

        /// <summary>
        /// Draws random cells in [lx, lx2) × [ly, ly2) until it finds a 2×2 block of one tile id
        /// that is at least LEVEL3, then stamps a base there and reports its pixel position. The
        /// loop has no exit other than success, so the range must contain such a block.
        /// </summary>
        public void MakeBases(int lx, int ly, int lx2, int ly2, ref Vector2 basepos)
        {
            bool good;
            int x, y;
            byte t;

            byte t1;
            byte t2;
            byte t3;


            good = false;

            while (!good)
            {
                // Random.Next(n) needs n ≥ 0, so lx2 must be at least lx; the callers in MakeNoise
                // pass 17..64 and 64..111 on a 128-wide map.
                x = BlueSkiesGame.randNum.Next( (lx2 - lx)) + lx;
                y = BlueSkiesGame.randNum.Next( (ly2 - ly)) + ly;

                t = GetSmoothTile(x + 0, y + 0);
                t1 = GetSmoothTile(x + 1, y + 0);
                t2 = GetSmoothTile(x + 0, y + 1);
                t3 = GetSmoothTile(x + 1, y + 1);

                // All four cells must match, so a base never straddles a shore or band edge; tile
                // ids below 44 (the three deepest bands and their shore tiles) are rejected.
                if (t == t1 &&
                    t == t2 &&
                    t == t3 &&
                    t >= LEVEL3)
                {
                    // Pixel position of the block's shared corner with 40-pixel tiles: x = 20
                    // gives (20 + 1) × 40 = 840.
                    basepos.X = (x + 1) * 40;
                    basepos.Y = (y + 1) * 40;

                    MakeBase(x, y);
                    good = true;
                }
            }
        }

        /// <summary>
        /// When (x, y) holds LEVEL5 or LEVEL6, it tries to turn the 3×3 block starting there into a
        /// bordered patch. The block must still be all LEVEL5/LEVEL6, so a patch never overlaps an
        /// earlier patch, base or shore tile, because none of those ids are 76 or 79.
        /// </summary>
        public void AddTreePatches( int x, int y)
        {
            int width = 3;
            int count = 0;
            int l;
            int m;
            int q = 0;

            byte t = GetSmoothTile(x, y);

            if (t == LEVEL5 ||
                t == LEVEL6)
            {
                // Skips about 5% of qualifying cells (values 0–4 out of 0–99).
                int val = BlueSkiesGame.randNum.Next(100);
                if (val < 5) return;

                // The loop runs once, for width 3 only, so q ends as 3 or 0.
                for( width = 3; width < 4; width++)
                {
                    count = 0;
          
                    for (m = y; m < y + width; m++)
                    {
                        for (l = x; l < x + width; l++)
                        {
                            byte t1 = GetSmoothTile(l, m);

                            if (
                                t1 == LEVEL5 ||
                                t1 == LEVEL6)
                                count ++;
                        }    
                    }
                    

                    // All nine cells must qualify; q stays 0 otherwise, and nothing is written.
                    if (count == width*width) q= width;
                }

                // Fill with 117, then overwrite the outer columns and rows, then the corners. For
                // q = 3 the result is 104, 105, 106 on row y; 116, 117, 118 on row y+1; and 128,
                // 129, 130 on row y+2.
                if (q > 0)
                {
                    for (m = y; m < y + q; m++)
                    {
                        for (l = x; l < x + q; l++)
                        {
                            SetSmoothTile(l, m, 117); // dark grass
                        }
                    }

                    for (m = y; m < y + q; m++)
                    {
                        SetSmoothTile(x, m, 116); // left
                        SetSmoothTile(x + q - 1, m, 118); // right
                    }

                    for (l = x; l < x + q; l++)
                    {
                        SetSmoothTile(l, y, 105); // bottom
                        SetSmoothTile(l, y + q - 1, 129); // top
                    }

                    // Corners are written last because the edge loops above have already written
                    // these four cells.
                    SetSmoothTile(x, y, 104); // corner
                    SetSmoothTile(x + q - 1, y, 106); // corner
                    SetSmoothTile(x, y + q - 1, 128); // corner
                    SetSmoothTile(x + q - 1, y + q - 1, 130); // corner

                }



            }


        }








        /// <summary>
        /// Gives a cell still holding a plain band tile a chance to become a decoration picked from
        /// a per-band table. Shore, base and patch tiles match no branch and stay unchanged.
        /// </summary>
        public void AddRandomStuff(int x, int y)
        {
            int val;

            int[] beachStuff = {
                119,     // rock in sand                    
                120,     // bush in sand                    
                121,     // shell offset                      
                122,     // shell1 offset               
                123,     // shell2 offset                
                124,     // pebbles1
                125,     // pebbles2
            };

            int[] grassStuff = {
                69,     // herb     output value 1  left
                70,     // plant2   output value 2  right
                71,     // plant3   output value 3    
                81,     // ferns    output value 5   
                83,     // bush     output value 7  
                93,     // hidden1  output value 9
                94,     // hidden2  output value 10
                95,     // hidden3  output value 11
                50,     // nothing  output value 13 
                50,     // nothing  output value 13 
            };

            int[] forestStuff = {
                41,     // rock in forest            
                53,     // mushroom1   
                56,     // mushroom2      
            };

            int[] mountainStuff = {
                47,     // rock in mountains            
                59,     // mushroom3            
                98,     // tall plants            
                101,    // dead bush in desert                
                107,    // cacti with frog                
                110,    // cacti                
                113,    // cactid                
            };

            // The band test uses the value read here, so a cell replaced by a decoration is not
            // tested again in the same call.
            byte t = GetSmoothTile(x, y);

            // beach
            if (t == LEVEL3)
            {
                // val is 0–19, so beach cells are decorated 7 times in 20, with each of the seven
                // items equally likely.
                val = BlueSkiesGame.randNum.Next(0, 20);
                if (val < 7) SetSmoothTile(x, y, (byte)beachStuff[val]);
            }

            // forest
            if (t == LEVEL4)
            {
                // Forest cells: 3 in 20, one of three items.
                val = BlueSkiesGame.randNum.Next(0, 20);
                if (val < 3) SetSmoothTile(x, y, (byte)forestStuff[val]);
            }

            // grass huts
            if (t == LEVEL5)
            {
                // val < 10 indexes all ten grass entries; two of them are 50, so 50 is twice as
                // likely as any other item.
                val = BlueSkiesGame.randNum.Next(0, 20);
                if (val < 10) SetSmoothTile(x, y, (byte)grassStuff[val]);
            }

            // grass
            if (t == LEVEL6)
            {
                val = BlueSkiesGame.randNum.Next(0, 20);
                if (val < 10) SetSmoothTile(x, y, (byte)grassStuff[val]);
            }

            // volcano
            if (t == LEVEL7)
            {
                // Because LEVEL7 equals LEVEL8, cells from bands 7 and 8 both reach this branch, 7
                // times in 20.
                val = BlueSkiesGame.randNum.Next(0, 20);
                if (val < 7) SetSmoothTile(x, y, (byte)mountainStuff[val]);
            }

        }


        // make sure an area is a specific type of shore 
        public void ProcessLevel(int x, int y, int level0, int level1)
        {
            // Reads the 2×2 block of the unchanged snapshot with (x, y) at the top-left (t1, t2 on
            // row y; t3, t4 on row y+1) and, when each cell is either equal to or above level0 in
            // one of twelve patterns, writes a transition tile offset from level0 at (x, y). Any
            // cell below level0, or a block that is all equal or all above, matches nothing and
            // leaves smoothmap alone. At most one pattern can match.
            byte t1 = GetTileRaw(x, y);
            byte t2 = GetTileRaw(x + 1, y);
            byte t3 = GetTileRaw(x, y + 1);
            byte t4 = GetTileRaw(x + 1, y + 1);

            // bottom side
            if (t1 > level0 &&
                t2 > level0 &&
                t3 == level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 - 12));

            // top side
            if (t1 == level0 &&
                t2 == level0 &&
                t3 > level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 + 12));

            // left side
            if (t1 > level0 &&
                t2 == level0 &&
                t3 > level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 - 1));

            // right side
            if (t1 == level0 &&
                t2 > level0 &&
                t3 == level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 + 1));

            // left corner
            if (t1 > level0 &&
                t2 == level0 &&
                t3 == level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 + 23));

            // right corner
            if (t1 == level0 &&
                t2 > level0 &&
                t3 == level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 + 24));

            // top left corner
            if (t1 == level0 &&
                t2 == level0 &&
                t3 > level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 + 35));

            // top right corner
            if (t1 == level0 &&
                t2 == level0 &&
                t3 == level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 + 36));

            // central 
            if (t1 == level0 &&
                t2 > level0 &&
                t3 > level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 + 13));

            // central left
            if (t1 > level0 &&
                t2 == level0 &&
                t3 > level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 + 11));

            // central right
            if (t1 > level0 &&
                t2 > level0 &&
                t3 == level0 &&
                t4 > level0) SetSmoothTile(x, y, (byte)(level0 - 11));

            // central top
            if (t1 > level0 &&
                t2 > level0 &&
                t3 > level0 &&
                t4 == level0) SetSmoothTile(x, y, (byte)(level0 - 13));

        }
        // make sure an area is a specific type of shore 
        public void ProcessLevel2(int x, int y, int level0, int level1)
        {
            // Same 2×2 scan as ProcessLevel, but compared against level1 with "<" for the lower
            // cells, and offsets taken below level1. Blocks holding a value above level1 match no
            // pattern.
            byte t1 = GetTileRaw(x, y);
            byte t2 = GetTileRaw(x + 1, y);
            byte t3 = GetTileRaw(x, y + 1);
            byte t4 = GetTileRaw(x + 1, y + 1);


            // bottom left end 
            if (t1 < level1 &&
                t2 < level1 &&
                t3 == level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 63));

            // top right end
            if (t1 == level1 &&
                t2 == level1 &&
                t3 < level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 39));

            // bottom right end 
            if (t1 < level1 &&
                t2 == level1 &&
                t3 < level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 52));

            // top left end
            if (t1 == level1 &&
                t2 < level1 &&
                t3 == level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 50));

            // central left
            if (t1 < level1 &&
                t2 == level1 &&
                t3 == level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 28));

            // central right
            if (t1 == level1 &&
                t2 < level1 &&
                t3 == level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 27));

            // central bottom
            if (t1 == level1 &&
                t2 == level1 &&
                t3 < level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 16));

            // central top
            if (t1 == level1 &&
                t2 == level1 &&
                t3 == level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 15));

            // top left corner
            if (t1 == level1 &&
                t2 < level1 &&
                t3 < level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 38));

            // top right corner
            if (t1 < level1 &&
                t2 == level1 &&
                t3 < level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 40));

            // bottom left corner
            if (t1 < level1 &&
                t2 < level1 &&
                t3 == level1 &&
                t4 < level1) SetSmoothTile(x, y, (byte)(level1 - 62));

            // bottom right corner
            if (t1 < level1 &&
                t2 < level1 &&
                t3 < level1 &&
                t4 == level1) SetSmoothTile(x, y, (byte)(level1 - 64));
        }

        // a simple covolution
        public byte Convolve( int sourcex, int sourcey)
        {
            // Weighted sum of the 3×3 snapshot neighbourhood centred on (sourcex, sourcey),
            // divided by the weight total and truncated to a byte. Neighbours are read without
            // bounds checks, so the caller must keep the centre at least one cell away from every
            // edge.
            float val = 0;
            float valdiv = 0;
            byte retval = 0;

            for (int x = 0; x <= 2; x++)
            {
                for (int y = 0; y <= 2; y++)
                {
                    // Row-major index of neighbour (sourcex + x − 1, sourcey + y − 1).
                    byte t = map[sourcex + x - 1 + (MapWidth * (sourcey + y - 1)) ];

                    float b = boxBlur[x, y];
                    val = val + t * b;
                    valdiv = valdiv + b;
                }
            }

            // Dividing by the actual weight sum keeps the result an average even though the nine
            // 1/9 floats need not add to exactly 1; the guard avoids division by zero for an
            // all-zero kernel.
            if (valdiv <= 0.0f) valdiv = 1.0f;

            val = val / valdiv;

            // The clamp keeps the byte cast in range. The cast truncates: six neighbours of band 3
            // and three of band 4 average 3.33 and give 3.
            if (val > 255)
                val = 255;
            else if (val < 0)
                val = 0;

            retval = (byte)val;

            return (retval);
        }


        // make the random noise level and convert to a map
        public void MakeNoise(uint nSeed)
        {
            // Fills map with band numbers 0–8 from the noise. Interior cells of smoothmap then get
            // their box-blurred band, while border cells keep the 0 from allocation. Every cell is
            // then replaced through TileNumbers, which turns the border into LEVEL0 tiles, and
            // smoothmap is copied into map, so that the shore passes below all compare against
            // this fixed snapshot.
            CFractal Fractal;
            float[] Coord = new float[2];                            // the parameters used for the fractal function

            int i = 0;

            int x, y;                                           // loop indices

            // The same seed always gives the same height field; the constructor arguments belong
            // to CFractal and are passed unchanged.
            Fractal = new CFractal(2, nSeed, 0.4f, 2.00f);      // create and seed one fractal noise generator

            // build the height map from the fractal noise
            for (y = 0; y < MapHeight; y++)
            {
                for (x = 0; x < MapWidth; x++)
                {
                    // Noise coordinates run from 0 up to just under 2 across the map in each axis,
                    // independent of map size.
                    Coord[0] = 2.0f * x / MapWidth;    // get the fractal coordinates
                    Coord[1] = 2.0f * y / MapHeight;   // the (x,y) coordinates
                    float level = Fractal.fBm(Coord, 10f);                    // get the fractal noise

                    // Maps noise −1..1 to 0..255 and truncates: level −0.3 gives 89.6 → 89, which
                    // falls below BEACH_LEVEL (90) and becomes band 3; level 0.5 gives 192, which
                    // becomes band 7.
                    byte grayscale = (byte)Math.Max(0.0f, Math.Min(255.0f, (level + 1) * 128.0f));
                    //
                    // convert to a tiled image based on height values
                    //
                    if (grayscale < REALLY_DEEP_SEA_LEVEL)
                        map[i] = 0;                                                     // really deep ocean
                    else if (grayscale < DEEP_SEA_LEVEL)
                        map[i] = 1;                                                 // deep ocean
                    else if (grayscale < SEA_LEVEL)
                        map[i] = 2;                                             // ocean
                    else if (grayscale < BEACH_LEVEL)
                        map[i] = 3;                                           // beach
                    else if (grayscale < GRASS_LEVEL)
                        map[i] = 4;                                           // forest
                    else if (grayscale < GRASS_LEVEL2)
                        map[i] = 5;                                           // forest
                    else if (grayscale < MOUNTAIN_LEVEL)
                        map[i] = 6;                                                  // grass
                    else if (grayscale < HIGHEST_LEVEL)
                        map[i] = 7;                                             // volcano
                    else
                    {
                        map[i] = 8;                                             // snow
                    }
                    // i advances row by row, matching y*MapWidth+x, so the later blur reads the
                    // band a cell was given.
                    i++;
                }
            }

            // smooth the map
            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    smoothmap[y * MapWidth + x] = Convolve(x, y);

            // convert later
            for (y = 0; y < MapHeight; y++)
                for (x = 0; x < MapWidth; x++)
                    smoothmap[y * MapWidth + x] = (byte)TileNumbers[smoothmap[y * MapWidth + x]];


            // recopy into main map
            Array.Copy(smoothmap, map, MapWidth * MapHeight);



            // ok now loop through and create the map shores for each transition
            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL8, LEVEL8);

            // Each pass reads the unchanged snapshot and writes smoothmap, so a later pass with a
            // lower level0 overwrites an earlier result at the same cell. Where several bands
            // meet, the transition for the lowest matching level is what remains.
            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL6, LEVEL7);

            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL5, LEVEL6);

            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL4, LEVEL5);

            // The LEVEL3/LEVEL4 boundary uses ProcessLevel2, whose patterns compare against LEVEL4
            // (73) with lower neighbours.
            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel2(x, y, LEVEL3, LEVEL4);

            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL2, LEVEL3);

            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL1, LEVEL2);

            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    ProcessLevel(x, y, LEVEL0, LEVEL1);

            // One base in the top-left quarter and one in the bottom-right, each kept 17 cells
            // from the outer edge. This runs before tree patches, so patches cannot cover a base.
            MakeBases(17,17, MapWidth/2, MapHeight/2, ref BaseList[0]);

            MakeBases(MapWidth / 2, MapHeight / 2, MapWidth-17, MapHeight-17, ref BaseList[1]);

            // Stops 8 cells short of the right and bottom edges, so the 3×3 patch reads and writes
            // always stay inside the map.
            for (y = 0; y < (MapHeight - 8); y++)
                for (x = 0; x < (MapWidth - 8); x++)
                    AddTreePatches(x, y); // special tree stuff

            // Runs last, so only cells still holding a plain band tile after shores, bases and
            // patches are decorated.
            for (y = 1; y < MapHeight - 1; y++)
                for (x = 1; x < MapWidth - 1; x++)
                    AddRandomStuff(x, y);

                return;
        }

        /// <summary>
        /// MapWidth and MapHeight, and MapData, must already be set up by Allocate. The work arrays
        /// are sized to the map and start all zero, which MakeNoise relies on for its border cells.
        /// </summary>
        public void GenerateMap(uint seed)
        {
            int size = MapHeight*MapWidth;
            map = new byte[size];
            smoothmap = new byte[size];

            MakeNoise(seed);
            // The finished smoothmap becomes the playable map; DamageData is not touched.
            Array.Copy(smoothmap, MapData, size);

            // Dropping the work arrays makes the raw and smooth accessors throw after generation
            // ends.
            map = null;
            smoothmap = null;
        }

        // generate new map data according to the seed - allocates and generates new data
        public void Generate(uint seed)
        {
            // Always 128×128; the fixed margins of 17 in MakeNoise's base placement need a map at
            // least this large to leave valid ranges.
            Allocate(128, 128);
            GenerateMap(seed);
        }


        // draw the tiled map
        public void Draw( int wx, int wy, int Radius )
        {
            // Draws a 2·Radius by 2·Radius grid of tiles around world pixel position (wx, wy) from
            // TileTexture. The quad buffer is rebuilt only when the containing tile changes;
            // within a tile, motion is handled by translating the view by the pixel remainder.
            int tilex, tiley, tx, ty;
            int widthx = TileWidth * TileScale;
            int widthy = TileHeight * TileScale;
            // With 40-pixel tiles, wx = 1015 gives tile 25 and remainder 15, so the view shifts 15
            // pixels left. C# division truncates toward zero, so a negative wx gives a tile of 0
            // and a negative remainder.
            tilex = wx / widthx;
            tiley = wy / widthy;
            tx = wx % widthx;
            ty = wy % widthy;

            int x;
            int y;
            float worldx;
            float worldy;
            int usetile;
            int usetilex;
            int usetiley;

            GameTexture tex = TileTexture;
            Texture2D Texture = tex.Texture;


            // fudge these to remove edging problems
            float expandx = 0.5f / Texture.Width;
            float expandy = 0.5f / Texture.Height;

            worldx = -tx;
            worldy = -ty;

            // Only the tile position is compared, so a changed Radius or TileTexture shows once
            // the view enters another tile or SetDamage resets the cache.
            if (tilex != LastWorldX || tiley != LastWorldY)
            {
                LastWorldX = tilex;
                LastWorldY = tiley;

                int vertnum = 0;
                // Loops run from −Radius to Radius − 1, so Radius = 8 gives 16×16 = 256 quads, and
                // vertnum numbers them in row-major order.
                for (y = -Radius; y < Radius; y++)
                {
                    usetiley = tiley + y;
                    float realy = y * widthy;
                    for (x = -Radius; x < Radius; x++)
                    {
                        usetile = 0;

                        usetilex = tilex + x;
                        // Cells outside the map are drawn as LEVEL0 tiles, and GetTile/GetDamage
                        // are never called for them.
                        if (usetilex < 0) usetile = LEVEL0;
                        else if (usetiley < 0) usetile = LEVEL0;
                        else if (usetilex >= MapWidth) usetile = LEVEL0;
                        else if (usetiley >= MapHeight) usetile = LEVEL0;
                        else
                        {
                            usetile = GetTile(usetilex, usetiley);
                            // Any nonzero damage byte selects the tile 144 (36×4) places later in
                            // the atlas, e.g. tile 79 becomes 223.
                            if (GetDamage(usetilex, usetiley) != 0) usetile = usetile + 36 * 4;
                        }

                        
                        float realx = x * widthx;
               
                        // Despite its name, this carries the quad's position, x and y tiles from
                        // the centre tile, in pixels relative to it, plus the texture's tile size.
                        Rectangle rectTexSrc = new Rectangle(realx, realy, tex.tilewidth, tex.tileheight);// Size of the source.
                        float x1, x2, y1, y2;

                        // Atlas cell of the tile: if numTilesX were 12, tile 79 would be column 7,
                        // row 6.
                        int srcx = usetile % tex.numTilesX;
                        int srcy = usetile / tex.numTilesX;

                        // tileW and tileH are one atlas cell in texture coordinates; y2 is the
                        // upper edge and y1 the lower, and the Rectangle receives the four edge
                        // values rather than a width and height.
                        x1 = tex.tileW * srcx;
                        y2 = tex.tileH * srcy;
                        x2 = x1 + tex.tileW;
                        y1 = y2 + tex.tileH;


                        x1 += expandx;
                        y2 += expandy;
                        x2 -= expandx;
                        y1 -= expandy;

                        Rectangle texRectangle = new Rectangle(x1, y2, x2, y1);

                        Map.SetTile(vertnum, rectTexSrc, texRectangle);
                        vertnum++;
                    }
                }
                // Six vertices per quad.
                NumTiles = vertnum * 6;
                Map.ReadyVertexBuffer();
            }

            // Set on every call, since the count is held separately from the buffer and only
            // recomputed on a rebuild.
            Map.NumVert = NumTiles;

            // define view and projection to form projection matrix
            BlueSkies.SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480.0f, 272.0f, 0.0f)) * Matrix4.RotationZ(BlueSkies.BlueSkiesGame.DegreeToRadian(BlueSkiesGame.CameraRotation))
                * Matrix4.Scale(new Vector3(1.5f, 1.5f, 1.0f))
                * Matrix4.Translation(new Vector3(worldx, worldy, 0.0f));


            // The view matrix composed above adds the sub-tile offset, a 1.5× scale, a rotation by
            // CameraRotation degrees and a fixed translation.
            BlueSkies.SampleDraw.graphics.SetTexture(0, Texture);
            BlueSkies.SampleDraw.DrawTiledMap(Map);
            // Restoring the default view keeps this camera from affecting whatever SampleDraw
            // draws next.
            BlueSkies.SampleDraw.viewMatrix = BlueSkies.SampleDraw.defaultviewMatrix;

        }
        // draw the tiled map
        public void DrawDamage(int wx, int wy, int Radius)
        {
            // Like Draw, but it uses DamageTexture, has its own cache position, and writes quads
            // only for in-map cells whose damage byte is exactly 1, indexing the atlas by their
            // MapData tile id.
            int tilex, tiley, tx, ty;
            int widthx = TileWidth * TileScale;
            int widthy = TileHeight * TileScale;
            tilex = wx / widthx;
            tiley = wy / widthy;
            tx = wx % widthx;
            ty = wy % widthy;

            int x;
            int y;
            float worldx;
            float worldy;
            int usetile;
            int usetilex;
            int usetiley;
            byte damage;

            GameTexture tex = DamageTexture;
            Texture2D Texture = tex.Texture;


            // fudge these to remove edging problems
            float expandx = 0.5f / Texture.Width;
            float expandy = 0.5f / Texture.Height;

            worldx = -tx;
            worldy = -ty;

            // Rebuilt under the same rule as Draw, keyed on DamageLastWorldX/Y, which SetDamage
            // resets.
            if (tilex != DamageLastWorldX || tiley != DamageLastWorldY)
            {
                DamageLastWorldX = tilex;
                DamageLastWorldY = tiley;

                int vertnum = 0;
                for (y = -Radius; y < Radius; y++)
                {
                    for (x = -Radius; x < Radius; x++)
                    {
                        usetilex = tilex + x;
                        usetiley = tiley + y;
                        // Out-of-map cells still produce LEVEL0 quads from the damage atlas.
                        if (usetilex < 0) usetile = LEVEL0;
                        else if (usetiley < 0) usetile = LEVEL0;
                        else if (usetilex >= MapWidth) usetile = LEVEL0;
                        else if (usetiley >= MapHeight) usetile = LEVEL0;
                        else
                        {
                            damage = GetDamage(usetilex, usetiley);
                            // Skipped cells take no slot, so vertnum counts only quads actually
                            // written, and NumDamageTiles matches them.
                            if (damage != 1) continue;
                            usetile = GetTile(usetilex, usetiley);

                        }
                                   

                        float realx = x * widthx;
                        float realy = y * widthy;


                        Rectangle rectTexSrc = new Rectangle(realx, realy, tex.tilewidth, tex.tileheight);// Size of the source.

                        float x1, x2, y1, y2;


                        int srcx = usetile % tex.numTilesX;
                        int srcy = usetile / tex.numTilesX;

                        x1 = tex.tileW * srcx;
                        y2 = tex.tileH * srcy;
                        x2 = x1 + tex.tileW;
                        y1 = y2 + tex.tileH;


                        x1 += expandx;
                        y2 += expandy;
                        x2 -= expandx;
                        y1 -= expandy;


                        Rectangle texRectangle = new Rectangle(x1, y2, x2, y1);

                        DamageMap.SetTile(vertnum, rectTexSrc, texRectangle);
                        vertnum++;
                    }
                }
                NumDamageTiles = vertnum * 6;
                DamageMap.ReadyVertexBuffer();
            }

            DamageMap.NumVert = NumDamageTiles;

            // define view and projection to form projection matrix
            BlueSkies.SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480.0f, 272.0f, 0.0f)) *
                Matrix4.RotationZ(BlueSkies.BlueSkiesGame.DegreeToRadian(BlueSkiesGame.CameraRotation))
                * Matrix4.Scale(new Vector3(1.5f, 1.5f, 1.0f))
                * Matrix4.Translation(new Vector3(worldx, worldy, 0.0f));


            BlueSkies.SampleDraw.graphics.SetTexture(0, Texture);
            BlueSkies.SampleDraw.DrawTiledMap(DamageMap);
            BlueSkies.SampleDraw.viewMatrix = BlueSkies.SampleDraw.defaultviewMatrix;

        }

        /// <summary>
        /// Draws the water layer around (wx, wy) with the given texture on unit 0 and the Phong
        /// texture on unit 1. It keeps only cells whose tile id is in the water set and gives each
        /// one four corner colour values. Unlike Draw and DrawDamage it rebuilds the buffer on
        /// every call, baking the sub-tile offset into the quad positions.
        /// </summary>
        public void DrawWater(int wx, int wy, int texture, float waveoffset, int Radius)
        {
            int tilex, tiley, tx, ty;
            // Uses a literal 40 rather than TileWidth/TileHeight, so the two stay aligned only
            // while Allocate's 40×40 tile size is in use.
            int widthx = 40 * TileScale;
            int widthy = 40 * TileScale;
            tilex = wx / widthx;
            tiley = wy / widthy;
            tx = wx % widthx;
            ty = wy % widthy;

            int x;
            int y;
            float worldx;
            float worldy;
            int usetilex;
            int usetiley;
            byte usetile;


            // The unscrolled world position is handed to SampleDraw for the caustic draw.
            BlueSkies.SampleDraw.WaterCameraPosition.X = wx;
            BlueSkies.SampleDraw.WaterCameraPosition.Y = wy;

            GameTexture tex = BlueSkies.BlueSkiesGame.Textures[texture];

            Texture2D Texture = tex.Texture;

            GameTexture tex2 = BlueSkies.BlueSkiesGame.Textures[(int)BlueSkies.BlueSkiesGame.TextureNames.kTexture_Phong];
            Texture2D Texture2 = tex2.Texture;


            // fudge these to remove edging problems
            float expandx = 0.5f / Texture.Width*2;
            float expandy = 0.5f / Texture.Height*2;

            worldx = -tx;
            worldy = -ty;


            // These are recorded only; nothing in this method compares them before rebuilding.
            WaterLastWorldX = tilex;
            WaterLastWorldY = tiley;

            float c1;
            float c2;
            float c3;
            float c4;



            int vertnum = 0;

            for (y = -Radius; y < Radius; y++)
            {
                for (x = -Radius; x < Radius; x++)
                {
                    usetilex = tilex + x;
                    usetiley = tiley + y;
                    // Out-of-map cells become LEVEL0 (13) and skip the water filter, so they
                    // always get a water quad.
                    if (usetilex < 0) usetile = LEVEL0;
                    else if (usetiley < 0) usetile = LEVEL0;
                    else if (usetilex >= MapWidth) usetile = LEVEL0;
                    else if (usetiley >= MapHeight) usetile = LEVEL0;
                    else
                    {
                        usetile = GetTile(usetilex, usetiley);

                        bool valid = false;
                        // Cells with tile ids 0–8, 12–20, 24–32, or one of the listed 36–55 ids
                        // are kept; every other cell is skipped and takes no slot in the buffer.
                        if (usetile <= 8) valid = true;

                        if (usetile >= 12 && usetile <= 20) valid = true;
                        if (usetile >= 24 && usetile <= 32) valid = true;


                        if (usetile == 36 ||
                              usetile == 37 ||
                              usetile == 39 ||
                              usetile == 40 ||
                              usetile == 42 ||
                              usetile == 43) valid = true;// shapes around water

                        if (usetile == 48 ||
                            usetile == 49 ||
                            usetile == 51 ||
                            usetile == 52 ||
                            usetile == 54 ||
                            usetile == 55) valid = true;// shapes around water

                        if (!valid) continue;
                    }

                    // Each listed tile id gets a fixed set of four corner values in the order
                    // SetTileColor takes them; e.g. tile 6 has only the fourth at ALPHALEVEL, and
                    // any other kept id has all four at full strength.
                    if (usetile == 6)
                    {
                        c1 = 0;
                        c2 = 0;
                        c3 = 0;
                        c4 = ALPHALEVEL;
                    }
                    else if (usetile == 7)
                    {
                        c1 = 0; c2 = 0; c3 = ALPHALEVEL; c4 = ALPHALEVEL;
                    }
                    else if (usetile == 8)
                    {
                        c1 = 0; c2 = 0; c3 = ALPHALEVEL; c4 = 0;
                    }
                    else if (usetile == 18)
                    { // deep sea
                        c1 = 0; c2 = ALPHALEVEL; c3 = 0; c4 = ALPHALEVEL;
                    }
                    else if (usetile == 20)
                    {
                        c1 = ALPHALEVEL; c2 = 0; c3 = ALPHALEVEL; c4 = 0;
                    }
                    else if (usetile == 30)
                    {
                        c1 = 0; c2 = ALPHALEVEL; c3 = 0; c4 = 0;
                    }
                    else if (usetile == 31)
                    {
                        c1 = ALPHALEVEL; c2 = ALPHALEVEL; c3 = 0; c4 = 0;
                    }
                    else if (usetile == 32)
                    {
                        c1 = ALPHALEVEL; c2 = 0; c3 = 0; c4 = 0;
                    }
                    else if (usetile == 42)
                    { // deep sea
                        c1 = 0; c2 = ALPHALEVEL; c3 = ALPHALEVEL; c4 = ALPHALEVEL;
                    }
                    else if (usetile == 43)
                    {
                        c1 = ALPHALEVEL; c2 = 0; c3 = ALPHALEVEL; c4 = ALPHALEVEL;
                    }

                    else if (usetile == 54)
                    {
                        c1 = ALPHALEVEL; c2 = ALPHALEVEL; c3 = 0; c4 = ALPHALEVEL;
                    }

                    else if (usetile == 55)
                    {
                        c1 = ALPHALEVEL; c2 = ALPHALEVEL; c3 = ALPHALEVEL; c4 = 0;
                    }

                    else
                    {
                        c1 = ALPHALEVEL; c2 = ALPHALEVEL; c3 = ALPHALEVEL; c4 = ALPHALEVEL;
                    }

                    // The pixel remainder is subtracted here instead of in the view matrix, which
                    // therefore has no final translation term.
                    float realx = x * widthx - tx;
                    float realy = y * widthy - ty;


                    // Quads are 40×40 pixels regardless of TileScale.
                    Rectangle rectTexSrc = new Rectangle(realx, realy, 40, 40);

                    // Each quad spans the whole texture once, with the horizontal coordinates
                    // shifted by waveoffset so that changing it between calls scrolls the pattern.
                    Rectangle texRectangle = new Rectangle(waveoffset, 0, 1f+waveoffset, 1);

                    WaterMap.SetTileColor(vertnum, rectTexSrc, texRectangle,c1,c2,c3,c4);
                    vertnum++;
                }
            }


            // Six vertices per written quad, counting only cells that passed the filter.
            NumWaterTiles = vertnum * 6;
            WaterMap.ReadyVertexBuffer();


            WaterMap.NumVert = NumWaterTiles;

            // define view and projection to form projection matrix
            BlueSkies.SampleDraw.viewMatrix = Matrix4.Translation(new Vector3(480.0f, 272.0f, 0.0f)) * Matrix4.RotationZ(BlueSkies.BlueSkiesGame.DegreeToRadian(BlueSkiesGame.CameraRotation))
                * Matrix4.Scale(new Vector3(1.5f, 1.5f, 1.0f));

            // Both texture units are bound before the caustic draw, which reads the water texture
            // and the Phong texture together.
            BlueSkies.SampleDraw.graphics.SetTexture(0, Texture);
            BlueSkies.SampleDraw.graphics.SetTexture(1, Texture2);
            BlueSkies.SampleDraw.DrawTiledMapCaustic(WaterMap);
            // Restores the default view so later draws are not rotated or scaled by this camera.
            BlueSkies.SampleDraw.viewMatrix = BlueSkies.SampleDraw.defaultviewMatrix;
            
        }
    }

}
