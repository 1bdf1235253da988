/*
 * Holds one instance of each business module behind a shared singleton. The properties stay null
 * until init runs, and they can only be set from inside the class.
 */
namespace Race
{
	public  class BusinessManager : Singleton<BusinessManager>
	{
		public BusinessManager()
		{

		}

		public ModBiz _modBiz
		{
			get;
			private set;
		} 

		public UserBiz _userBiz
		{
			get;
			private set;
		} 

		public RoleBiz _roleBiz
		{
			get;
			private set;
		} 

		public LadderBiz _ladderBiz
		{
			get;
			private set;
		} 

		public StageBiz _stageBiz
		{
			get;
			private set;
		} 

		public MountBiz _mountBiz
		{
			get;
			private set;
		} 

		public AchievementBiz _achievementBiz
		{
			get;
			private set;
		} 

		public SignInBiz _signInBiz
		{
			get;
			private set;
		} 

		public RaceBiz _raceBiz
		{
			get;
			private set;
		} 

		public PayBiz _payBiz
		{
			get;
			private set;
		} 

		public GuideBiz _guideBiz
		{
			get;
			private set;
		} 

		public LadderProtocolBiz _ladderProtocalBiz
		{
			get;
			private set;
		} 

		/// <summary>
		/// Each call replaces all twelve modules with new instances, so references taken earlier
		/// keep pointing at the old ones.
		/// </summary>
		public void init()
		{
			_modBiz = new ModBiz();
			_userBiz = new UserBiz();
			_roleBiz = new RoleBiz();
			_ladderBiz = new LadderBiz();
			_stageBiz = new StageBiz();
			_mountBiz = new MountBiz();
			_achievementBiz =  new AchievementBiz();
			_signInBiz  = new SignInBiz();
			_raceBiz = new RaceBiz();
			_payBiz = new PayBiz();
			_guideBiz = new GuideBiz();
			_ladderProtocalBiz = new LadderProtocolBiz();
		}


	}
}
