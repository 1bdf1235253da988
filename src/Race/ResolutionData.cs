/*
 * Per-resolution layout entry: screen width, height and aspect ratio, plus general X/Y offsets and
 * separate small-map offsets.
 */
namespace Race
{
    public class ResolutionData
    {
        public int _width { get; set; }

        public int _height { get; set; }

        public float _aspectRatio { get; set; }

        public float _offsetX { get; set; }

        public float _offsetY { get; set; }

        public float _smallMapOffsetX { get; set; }

        public float _smallMapOffsetY { get; set; }

        public ResolutionData()
        { }
    }
}
