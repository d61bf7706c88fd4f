/*
 * Defines the value types that describe a machine's processor and operating system: a vendor enum,
 * a model enum, an OS enum, and a ProcessorInfo struct that groups a model and vendor with numeric
 * family, model and stepping fields. All four are internal and contain no logic. When editing
 * them, what matters is the number each member carries.
 */
namespace Telbebex.WarehouseProPhone.WPF.App
{
    /// <summary>
    /// Enumerated processor manufacturers
    /// </summary>
    internal enum Manufacturer : byte
    {
        /// <summary>
        /// Every member has an explicit number, so the order of this list has no effect; Intel is
        /// 0, which makes it the default value of the type.
        /// </summary>
        AMD = 1, Centaur = 3, Cyrix = 2, Intel = 0,
        NationalSemiconduct = 9, NexGen = 4, Rise = 6, SiS = 8, Transmeta = 5, UMC = 7
    }

    /// <summary>
    /// Processor model
    /// </summary>
    internal enum ProcessorModel
    {
        AMD486DX, AMD486DX2, AMD486DX2WB, AMD486DX4,
        AMD486DX4WB, AMD5x86, AMD5x86WB, AMDK5, AMDK5PR120133,
        AMDK5PR166, AMDK5PR200, AMDK6,
        AMDK6LITTLEFOOD, AMDK62, AMDK63, AMDK623SHARPTOOTH,
        AMDK7, AMDK75PLUTOORION, AMDDURONSPITFIRE,
        AMDATHLONTHUNDERBIRD,
        AMDATHLONPALOMINO, AMDDURONMORGAN,
        AMDATHLONTHOROUGHBRED,
        AMDATHLONBARTON,
        /// <summary>
        /// The members above count up from 0, so AMDATHLON64 is 25 and 26 goes unused, and the
        /// explicit 27 restarts the count, making CENTAURWINCHIP486 28. Inserting one member above
        /// this line would take 26, a second would also land on 27, and any insertion below shifts
        /// every later number.
        /// </summary>
        AMDATHLONDURON, AMDATHLON64, AMDATHLON64FXOPTERON = 27,
        CENTAURWINCHIP486,
        CENTAURWINCHIPC6, CENTAURWINCHIP2AC2,
        CENTAURWINCHIP3C3,
        CENTAURWINCHIP3, CENTAURCYRIXM2CORE, CENTAURCYRIX3C5ACORE,
        CENTAURCYRIX3C5BCORE,
        CENTAURCYRIX3C5C3CORE, CENTAURCYRIX3, CENTAURCYRIX3C3,
        CYRIXCX486SLCDLC, CYRIXMEDIAGX, CYRIX5X86,
        CYRIXCX586, CYRIX6X86L,
        CYRIXMEDIAGXM,
        CYRIX6X86MX, CYRIXMII, CYRIXMIIIJOSHUA, CYRIXMIIISAMUEL,
        CYRIXMC3SAMUEL2,
        CYRIXM2CORE, CYRIXWINCHIPC5ACORE, CYRIXWINCHIPC5BCORE,
        CYRIXWINCHIPC5CTCORE,
        CYRIXIII, INTEL80486DX2533,
        INTEL80486DX50, INTEL80486SX, INTEL80486DX2, INTEL80486DL2,
        INTEL80486SX2,
        INTEL80486DX2WB, INTEL80486DX4, INTEL80486DX4WB, INTEL80486DX,
        INTELPENTIUMP5ASTEP,
        INTELPENTIUMP5, INTELPENTIUMP54,
        INTELPENTIUMOVERDRIVEP24T, INTELPENTIUMMMXP55C,
        INTELPENTIUMP54C,
        INTELPENTIUMMMXMOBILE,
        INTELPENTIUM, INTELPENTIUMPROASTEP, INTELPENTIUMPRO, INTELPENTIUMIIKLAMATH,
        INTELPENTIUMIIOVERDRIVE,
        INTELPENTIUMIICELERONSLOT1,
        INTELPENTIUMIIDESCHUTES, INTELPENTIUMIITONGA, INTELPENTIUMIIXEON,
        INTELPENTIUMIICELERONASLOT1,
        INTELPENTIUMIIMOBILE,
        INTELCELERONAS370PPGAMENDOCINO,
        INTELCELERONAS370PPGADIXON, INTELPENTIUMIICELERONA,
        INTELPENTIUMIIIKATMAI, INTELPENTIUMIIIECOPPERMINE,
        INTELPENTIUMIIIEXEONCASCADES,
        INTELPENTIUMIIIETUALATIN, INTELPENTIUMII, INTELITANIUMIA64,
        INTELPENTIUM4WILLAMETTE,
        INTELPENTIUM4XEONFOSTER, INTELPENTIUM4NORTHWOOD,
        INTELPENTIUM4, NSGX1LVM, NSGX2,
        NEXGEN4, NEXGENNX586, NEXGEN, RISEMP6025, RISEMP6018,
        RISEMP6, SYS55X, SYS,
        TRANSMETACRUSOETM3X00TM5X00, UMCU5D, UMCU5S, UMCU486DX2,
        UMCU486SX2, UMCF5, UMCF6, UMCF7,
        /// <summary>
        /// UNKNOWN is neither 0 nor the last member, and default(ProcessorModel) is AMD486DX, so an
        /// unset value does not read as unknown.
        /// </summary>
        UNKNOWN,
        INTELPENTIUMM, INTELCORE2DUO, AMD64,
        INTEL, AMD,
        AMDOpteron, AMDAthlonII, AMDPhenomII,
        INTELCOREI,
        INTELPENTIUM6
    }

    /// <summary>
    /// Enumerated operating system types
    /// </summary>
    internal enum OSVersion : byte
    {
        /// <summary>
        /// Unknown is 0 and therefore the default; the rest count up in order, ending with
        /// Windows2012 at 14.
        /// </summary>
        Unknown,
        Windows95,
        Windows98,
        Windows98SE,
        WindowsMe,
        WindowsNT351,
        WindowsNT4,
        Windows2K,
        WindowsXP,
        Windows2K3,
        Vista,
        Windows2008,
        Windows7,
        Windows8,
        Windows2012
    }

    /// <summary>
    /// A zero-initialized ProcessorInfo reports AMD486DX and Intel rather than an unknown value,
    /// and as a struct it is copied on every assignment.
    /// </summary>
    internal struct ProcessorInfo
    {
        public ProcessorModel Processor;
        public Manufacturer Manufacturer;
        public byte Family;
        public int ExFamily;
        public byte Model;
        public byte ExModel;
        public byte Stepping;
    }
}
