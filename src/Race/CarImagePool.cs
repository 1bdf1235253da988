/*
 * Supplies car sprites per image id and camera view. A request is answered from an in-memory
 * dictionary, then from a PNG saved earlier, and otherwise queued. Each update call renders at
 * most one queued car through PhotoTool, passes the sprite to the callback and saves it as a PNG.
 * A countdown of update calls spaces out the renders. Rendered sprites are not added to the
 * dictionary, so a later request loads the saved file. clear drops pending tasks but keeps cached
 * sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 车辆缓存图片的加载
/// </summary>
namespace Race
{
    public class CarImagePool : Singleton<CarImagePool>
    {
        public Dictionary<string, Sprite> _textureCache = new Dictionary<string, Sprite>();

        private Queue<PhotoTask> _task_list = new Queue<PhotoTask>();

        private PhotoTool _tool = new PhotoTool();

        public delegate void carImageCallback(ulong id, Sprite tex);

        public const string GARAGE_PATH = "carImg/garageCar_{0}.png";

        public const string TOP_PATH = "carImg/topCar_{0}.png";

        public const string Loading_PATH = "carImg/loadingCar_{0}.png";

        public const float _cd_frame = 10;
        public const float _cd_wait = 5;
        private float _timer = 0;


        /// <summary>
        /// 返回车辆的图片
        /// </summary>
        public void getCarImage(CarInfo c, carImageCallback callBack, CameraType type)
        {
            Texture2D tex = null;
            Sprite result = null;
            // The key joins the id and the enum name, so id 42 with TOP gives "42_TOP" and each
            // view of a car is cached separately.
            string key = string.Format("{0}_{1}", c._carCacheImgID, type);

            if (_textureCache.ContainsKey(key))
            {
                result = _textureCache[key];
            }
            else
            {
                // On a miss the file is decoded once and its sprite cached, so later requests skip
                // the disk.
                tex = loadFromFile(c._carCacheImgID, type);
                if (tex != null)
                {
                    result = _tool.getSprite(tex);
                    _textureCache.Add(key, result);
                }
            }
            // When a sprite is found, the callback runs at once; otherwise it runs later from
            // update.
            if (result != null && callBack != null)
                callBack(c._carCacheImgID, result);

            // This reduces to result != null. A car is queued only when neither the cache nor a
            // file had it, and repeated requests queue repeated renders.
            if (tex != null || (tex == null && result != null))
                return;

            PhotoTask task = new PhotoTask();
            task._info = c;
            task._callBack = callBack;
            task._type = type;

            _task_list.Enqueue(task);
        }

        public Texture2D loadFromFile(ulong name, CameraType type)
        {
            string path = string.Format(getPath(type), name);
            byte[] data = null;
            if (FileUtils.TryGetFileBytes(path, out data))
            {
                // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                Texture2D tex = new Texture2D(1, 1);
                if (tex.LoadImage(data))
                {
                    tex.name = path;
                    tex.Compress(true);
                    // No mipmaps are rebuilt, and the texture becomes non-readable, which frees
                    // its CPU-side copy after the upload.
                    tex.Apply(false, true);
                    return tex;
                }
            }
            return null;
        }

        public void clear()
        {
            _task_list.Clear();
        }

        public void update()
        {
            // The timer counts update calls, not seconds: it waits 10 calls after a render and 5
            // when the queue is empty.
            if (_timer > 0)
            {
                _timer--;
                return;
            }

            if (_task_list.Count == 0)
            {
                _timer = _cd_wait;
                return;
            }

            PhotoTask task = _task_list.Dequeue();
            Texture2D tex = _tool.getCarImage(task._info, task._type);

            if (task._callBack != null)
                task._callBack(task._info._carCacheImgID, _tool.getSprite(tex));

            ulong name = task._info._carCacheImgID;
            // The file name uses the same template and id that loadFromFile formats.
            byte[] data = tex.EncodeToPNG();
            string path = getPath(task._type);


            FileUtils.SaveDataToFile(data, FileUtils.GetDataPath() + "/" + string.Format(path, name));
            _timer = _cd_frame;
        }

        public string getPath(CameraType type)
        {
            // A camera type not listed here yields an empty template and so an empty path.
            string result = string.Empty;
            switch (type)
            {
                case CameraType.GARAGE: result = GARAGE_PATH; break;
                case CameraType.TOP: result = TOP_PATH; break;
                case CameraType.Loading: result = Loading_PATH; break;
            }
            return result;
        }

        /// <summary>
        /// Holds a request until update renders it.
        /// </summary>
        public class PhotoTask
        {
            public CarInfo _info;
            public carImageCallback _callBack;
            public CameraType _type;
        }

        private class WriteTask
        {
            public ulong name;
            public byte[] _data;
        }
    }
}
