/*
 * Replays a recorded lap as a non-physics ghost car. initModel builds the ghost model from the
 * car's mod info and the prefab stored for its car ID, then places it under the scene's car root.
 * initComponent creates the art, alpha, suspension, sound and animator parts, and a GhostBaseMove
 * that holds the same GhostRecord object this car owns, so data loaded through loadGhostData is
 * what the mover plays back. Each compLoop steps the mover before checkEffect reads the mover's
 * current sample state, then diffs its bits against the previous frame to stop and start art
 * effects.
 */
using System.Collections.Generic;
using Race;
using UnityEngine;

namespace Race
{
	public class CarGhost : CarBase{

        //车鬼影动画播放控制
        public ulong _preState;
        /// <summary>
        /// _preState holds the state bits seen on the previous checkEffect call; _playState holds
        /// the bits last passed to _art.play, or 0 when nothing is playing.
        /// </summary>
        public ulong _playState;

		/// <summary>
		/// Written only by updateAhlpa: true while the ghost is more than 10 units from the given
		/// player position.
		/// </summary>
		private bool _fullDisplay = false;
		public CarGhost(CarInfo info, RaceControllerBase controller, int num) : base(info, controller, num)
		{
		}

		protected override void initModel()
        {
			base.initModel();
			// bindTarget must run before the naming and parenting below, since they use _target.
			bindTarget(CarHelper.createGhostCar(_info._carModInfo,Singleton<DaoManager>.Instance._mountDao._playerls[_info._carID]._prefab).transform);
			// Runtime type plus instance ID keeps names distinct when several ghosts exist, for
			// example "car_Race.CarGhost_12345".
			_target.name = "car_" + this.GetType() + "_" + _target.GetInstanceID();
			_target.parent = _race._sceneLoader._carRootObj.transform;
        }
        
		protected override void initComponent()
		{
			base.initComponent();
			_track = _race.genWPTrack();
			_track.setListener(this);
			_alphaSys = new AlphaSystem(this);
			_art = new CarArtManager();
            _art.init(_static, CarHelper.getCarRenderers(_target.gameObject), false, this);
			_move = new GhostBaseMove(_static, this);
			_move.init();
			_ghostRecord = new GhostRecord();
			// The cast matches the GhostBaseMove created just above; setGhostRecord needs the
			// concrete type.
			GhostBaseMove ghostMove = (GhostBaseMove)_move;
			_enableGhostRecord = true;
			// Hands the mover this car's record object, so loading into _ghostRecord later also
			// changes what the mover replays.
			ghostMove.setGhostRecord(ref _ghostRecord);
			_sus = new CarSusp(_target, _static, getCarInfo()._suspParam, 40);

            _bounds = _target.FindChild("balance/body").GetComponent<BoxCollider>().bounds;

            // The shadow light is hooked up only when both a shadow component and a
            // "Light_Location" object exist; otherwise this is skipped.
            IShadows shadows = _target.GetComponentInChildren<IShadows>();
            if (shadows != null)
            {
                GameObject lightObj = GameObject.Find("Light_Location");
                if (lightObj != null)
                {
                    shadows.setLight(lightObj.transform);
                }
            }
            _soundMap = new Dictionary<int, AudioSource>();
            List<SoundData> soundDatas = SoundData._carSound;
            // One failing sound load ends the loop: sounds added before it stay, the rest are
            // skipped, and the exception text goes to D.i.
            try
            {
                for (int i = 0; i < soundDatas.Count; i++)
                {
                    // Resources.Load with "as AudioClip" yields null when the asset is missing or
                    // not a clip.
                    addSound(soundDatas[i]._soundId, Resources.Load(soundDatas[i]._soundPath, typeof(AudioClip)) as AudioClip, soundDatas[i]._isLoop, soundDatas[i]._volume);
                }
            }
            catch (System.Exception e)
            {
                D.i(e.ToString());
            }

            Transform fxTrans = _target.FindChild("balance/body/model/Anim");

            
            _anim = fxTrans.GetComponent<Animator>();
            
            setNoPhysicsEnable(true);
		}
		protected override void compLoop(float dt)
		{
			// The mover must update first, because checkEffect below reads the state of its
			// current sample.
			_move.fixedUpate(dt);
			_sus.fixedUpate(_lastTurn, _move.getSpeed(),dt);
			//由于地面切换有可能导致模型翘起来，人工处理
			_art.loop(dt, _move.getSpeed(),_target.eulerAngles,_curWp.getGravity());
			_alphaSys.loop(dt);
			
			checkEffect();
            // Stats are optional; with no _stat this step is skipped.
            if(_stat != null)
            {
                _stat.update(dt);
            }
        }
		
		/// <summary>
		/// Needs initComponent to have run first, since that is where _ghostRecord is created.
		/// </summary>
		public virtual void loadGhostData(XDReader r)
		{
			_ghostRecord.Load(r);
		}

        public void checkEffect()
        {
            
            ulong state = ((GhostBaseMove)_move).returnCurrentState();
            if (_preState != state)
            {
                // A cleared bit first stops the running effect, then newly set bits start effects;
                // _playState remembers only the last started set.
                ulong stateEnd = ~state & _preState;
                if (stateEnd != 0 && _playState != 0)
                {

                    _art.stop((int)_playState);
                    _playState = 0;
                }
                // Example: going from 0b01 to 0b10 gives stateEnd 0b01, so the running effect
                // stops, and stateBegin 0b10, so effect 2 plays; the int cast keeps only the low
                // 32 bits.
                ulong stateBegin = ~_preState & state;
                if (stateBegin != 0)
                {
                    _art.play((int)stateBegin);
                    _playState = stateBegin;
                }
            }
            // Runs on every call, so an unchanged state starts or stops nothing.
            _preState = state;
        }
		//根据幽灵车和玩家之间的距离判断是否采用简易ghost方案
		public void updateAhlpa(Vector3 playerPos)
		{
			if(Vector3.Magnitude(_target.transform.position - playerPos) > 10)
			{
				if(!_fullDisplay)
				{
					_fullDisplay = true;
				}
			}else
			{
				if(_fullDisplay)
				{
					_fullDisplay = false;
				}
			}
		}
	}
}
