/*
 * The device's quality levels and the effects it can afford. The CPU and GPU names that the
 * platform reports are matched against the device table (DeviceDao._deviceList, loaded at loading
 * step 2): the first row whose _cpu is part of the CPU name gives the CPU level, the first row
 * whose _gpu is part of the GPU name gives the GPU level and the anti-shake filter switch. A device
 * that no row names is taken as MID, without the filter. The match is made again whenever the
 * table's row count changes, so levels read before the table is loaded are the defaults.
 * Projector shadows need MID or better, the garage reflection HIGH, and LOW or WORST lower the
 * scene shaders' LOD and hide particles.
 * The screen helpers work from the 16:9 layout the game is made for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class QualityManager : Singleton<QualityManager>
    {
        public const float DESIGN_ASPECT = 16f / 9f;

        private const QualityLevel DEFAULT_LEVEL = QualityLevel.MID;

        /// <summary>
        /// Shader LOD limits for the lowered levels (Unity's built-in shaders use 100 to 600).
        /// </summary>
        private const int SHADER_LOD_LOW = 200;
        private const int SHADER_LOD_WORST = 100;

        private int _matchedRowCount = -1;
        private QualityLevel _cpu = DEFAULT_LEVEL;
        private QualityLevel _gpu = DEFAULT_LEVEL;
        private bool _filter;

        public QualityLevel _cpuLevel
        {
            get { match(); return _cpu; }
        }

        public QualityLevel _gpuLevel
        {
            get { match(); return _gpu; }
        }

        public bool _isOpenFilter
        {
            get { match(); return _filter; }
        }

        public bool _isOpenProjector
        {
            get { return _gpuLevel >= QualityLevel.MID; }
        }

        public bool _isOpenReflect
        {
            get { return _gpuLevel == QualityLevel.HIGH; }
        }

        public bool _isShaderAdapter
        {
            get { return _gpuLevel <= QualityLevel.LOW; }
        }

        /// <summary>
        /// Scale for a full-screen background laid out at 16:9: on a wider screen it grows by the
        /// ratio of the aspects so it still covers the width; otherwise 1.
        /// </summary>
        public float getScreenRatio()
        {
            if (Screen.height <= 0)
            {
                return 1f;
            }
            return Mathf.Max(1f, (float)Screen.width / Screen.height / DESIGN_ASPECT);
        }

        /// <summary>
        /// On a screen narrower than 16:9 widens the camera's vertical field of view so that its
        /// horizontal view stays what the scene was framed for.
        /// </summary>
        public void screenAdapterForCamera(Camera camera)
        {
            if (camera == null || Screen.height <= 0)
            {
                return;
            }
            float aspect = (float)Screen.width / Screen.height;
            if (aspect >= DESIGN_ASPECT)
            {
                return;
            }
            double halfHeight = Math.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2) * DESIGN_ASPECT / aspect;
            camera.fieldOfView = (float)(2 * Math.Atan(halfHeight) * Mathf.Rad2Deg);
        }

        /// <summary>
        /// LOW and WORST devices show no particles: every particle system under go is hidden.
        /// </summary>
        public void setParticleLevel(GameObject go)
        {
            if (_gpuLevel > QualityLevel.LOW)
            {
                return;
            }
            foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>(true))
            {
                particle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Limits the shader LOD of go's material to the device's level.
        /// </summary>
        public void setShaderLod(GameObject go)
        {
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer == null || renderer.sharedMaterial == null || renderer.sharedMaterial.shader == null)
            {
                return;
            }
            renderer.sharedMaterial.shader.maximumLOD = _gpuLevel == QualityLevel.WORST ? SHADER_LOD_WORST : SHADER_LOD_LOW;
        }

        private void match()
        {
            DeviceDao dao = Singleton<DaoManager>.Instance._deviceDao;
            if (dao == null || dao._deviceList.Count == _matchedRowCount)
            {
                return;
            }
            List<DeviceData> rows = dao._deviceList;
            _matchedRowCount = rows.Count;
            _cpu = DEFAULT_LEVEL;
            _gpu = DEFAULT_LEVEL;
            _filter = false;
            IDeviceInfo info = Singleton<PlatformManager>.Instance._deviceInfo;
            string cpuName = info.getCpuModel() ?? string.Empty;
            string gpuName = info.getGpuModel() ?? string.Empty;
            bool isCpuFound = false;
            bool isGpuFound = false;
            foreach (DeviceData row in rows)
            {
                if (!isCpuFound && names(cpuName, row._cpu))
                {
                    _cpu = row._level;
                    isCpuFound = true;
                }
                if (!isGpuFound && names(gpuName, row._gpu))
                {
                    _gpu = row._level;
                    _filter = row._isOpenFilter;
                    isGpuFound = true;
                }
            }
        }

        private static bool names(string deviceName, string rowName)
        {
            return !string.IsNullOrEmpty(rowName) && deviceName.IndexOf(rowName, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
