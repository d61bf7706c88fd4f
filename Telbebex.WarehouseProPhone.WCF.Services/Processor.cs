/*
 * Declares the value sets used to describe a processor and an operating system: CPU models grouped
 * by vendor, a one-byte manufacturer code, a one-byte Windows version code, and a struct that
 * bundles a model and manufacturer with family, model and stepping numbers. These declarations
 * carry no behaviour, so the zero value of each enum matters wherever a ProcessorInfo is left
 * unset.
 */
using System.Management;
using Microsoft.Win32;

namespace Telbebex.WarehouseProPhone.WCF.Services
{
    // These are the CPUs we can detect
    enum ProcessorModel
    {
        //Kernel 486 8bit
        AMD486DX,
        /// <summary>
        /// Members without an explicit value count up from zero, so AMD486DX is 0, AMD486DX2 is 1,
        /// and so on up to AMDATHLON64 at 25.
        /// </summary>
        AMD486DX2,
        AMD486DX2WB,
        AMD486DX4,
        AMD486DX4WB,
        AMD5x86,
        AMD5x86WB,
        
        //Kernel5/5x86 32bit
        AMDK5,
        AMDK5PR120133,
        AMDK5PR166,
        AMDK5PR200,

        //Kernel6/6x86 64bit
        AMDK6,
        AMDK6LITTLEFOOD,
        AMDK62,
        AMDK63,
        AMDK623SHARPTOOTH,
        
        //Kernel7/7x86 128bit
        AMDK7,
        AMDK75PLUTOORION,
        AMDDURONSPITFIRE,
        AMDATHLONTHUNDERBIRD,
        AMDATHLONPALOMINO,
        AMDDURONMORGAN,
        AMDATHLONTHOROUGHBRED,
        AMDATHLONBARTON,
        AMDATHLONDURON,
        AMDATHLON64,
        /// <summary>
        /// The explicit 27 leaves 26 unused and restarts the count, so CENTAURWINCHIP486 becomes
        /// 28. Adding two members above this line would push AMDATHLON64 to 27 as well, duplicating
        /// this value.
        /// </summary>
        AMDATHLON64FXOPTERON = 27,

        //Centaur
        CENTAURWINCHIP486,
        CENTAURWINCHIPC6,
        CENTAURWINCHIP2AC2,
        CENTAURWINCHIP3C3,
        CENTAURWINCHIP3,
        CENTAURCYRIXM2CORE,
        CENTAURCYRIX3C5ACORE,
        CENTAURCYRIX3C5BCORE,
        CENTAURCYRIX3C5C3CORE,
        CENTAURCYRIX3,
        CENTAURCYRIX3C3,

        //Cyrix - contains VIA
        CYRIXCX486SLCDLC,
        CYRIXMEDIAGX,
        CYRIX5X86,
        CYRIXCX586,
        CYRIX6X86L,
        CYRIXMEDIAGXM,
        CYRIX6X86MX,
        CYRIXMII,
        CYRIXMIIIJOSHUA,
        CYRIXMIIISAMUEL,
        CYRIXMC3SAMUEL2,
        CYRIXM2CORE,
        CYRIXWINCHIPC5ACORE,
        CYRIXWINCHIPC5BCORE,
        CYRIXWINCHIPC5CTCORE,
        CYRIXIII,

        //Intel 486
        INTEL80486DX2533,
        INTEL80486DX50,
        INTEL80486SX,
        INTEL80486DX2,
        INTEL80486DL2,
        INTEL80486SX2,
        INTEL80486DX2WB,
        INTEL80486DX4,
        INTEL80486DX4WB,
        INTEL80486DX,

        //Intel Pentium P5 32bit
        INTELPENTIUMP5ASTEP,
        INTELPENTIUMP5,
        INTELPENTIUMP54,
        INTELPENTIUMOVERDRIVEP24T,
        INTELPENTIUMMMXP55C,
        INTELPENTIUMP54C,
        INTELPENTIUMMMXMOBILE,
        INTELPENTIUM,

        //Intel Pentium P6 32bit
        INTELPENTIUMPROASTEP,
        INTELPENTIUMPRO,
        INTELPENTIUMIIKLAMATH,
        INTELPENTIUMIIOVERDRIVE,
        INTELPENTIUMIICELERONSLOT1,
        INTELPENTIUMIIDESCHUTES,
        INTELPENTIUMIITONGA,
        INTELPENTIUMIIXEON,
        INTELPENTIUMIICELERONASLOT1,
        INTELPENTIUMIIMOBILE,
        INTELCELERONAS370PPGAMENDOCINO,
        INTELCELERONAS370PPGADIXON,
        INTELPENTIUMIICELERONA,
        INTELPENTIUMIIIKATMAI,
        INTELPENTIUMIIIECOPPERMINE,
        INTELPENTIUMIIIEXEONCASCADES,
        INTELPENTIUMIIIETUALATIN,
        INTELPENTIUMII,
        INTELITANIUMIA64,

        //Intel Pentium 4 128bit
        INTELPENTIUM4WILLAMETTE,
        INTELPENTIUM4XEONFOSTER,
        INTELPENTIUM4NORTHWOOD,
        INTELPENTIUM4,

        //National Semiconductor
        NSGX1LVM,
        NSGX2,

        //NexGen
        NEXGEN4,
        NEXGENNX586,
        NEXGEN,

        //Rise
        RISEMP6025,
        RISEMP6018,
        RISEMP6,

        //SiS
        SYS55X,
        SYS,

        //Transmeta
        TRANSMETACRUSOETM3X00TM5X00,

        //UMC
        UMCU5D,
        UMCU5S,
        UMCU486DX2,
        UMCU486SX2,
        UMCF5,
        UMCF6,
        UMCF7,

        //If not found
        UNKNOWN,

        /// <summary>
        /// These members follow UNKNOWN, so UNKNOWN is not the largest value, and a range check
        /// that stops at UNKNOWN would exclude them.
        /// </summary>
        INTELPENTIUMM,
        INTELCORE2DUO,
        AMD64,
        INTEL,
        AMD,
        AMDOpteron,
        AMDAthlonII,
        AMDPhenomII,
        INTELCOREI,
        INTELPENTIUM6
    }

    // Known manufacturers go here
    enum Manufacturer : byte
    {
        /// <summary>
        /// Backed by byte, so codes stay within 0 to 255. Intel is 0, which makes it the value of
        /// default(Manufacturer) and of an unset ProcessorInfo.Manufacturer.
        /// </summary>
        Intel = 0x0,
        AMD = 0x1,
        Cyrix = 0x2,
        Centaur = 0x3,
        NexGen = 0x4,
        Transmeta = 0x5,
        Rise = 0x6,
        UMC = 0x7,
        SiS = 0x8,
        NationalSemiconduct = 0x9
    }

    // Operating Systems
    enum OSVersion : byte
    {
        /// <summary>
        /// Unknown is 0, so an unassigned OSVersion reads as Unknown. By contrast, the zero value
        /// of ProcessorModel is AMD486DX.
        /// </summary>
        Unknown = 0,
        Windows95 = 1,
        Windows98 = 2,
        Windows98SE = 3,
        WindowsMe = 4,
        WindowsNT351 = 5,
        WindowsNT4 = 6,
        Windows2K = 7,
        WindowsXP = 8,
        Windows2K3 = 9,
        Vista = 10, 
        /// <summary>
        /// From here the values continue implicitly from Vista's 10: Windows2008 is 11, Windows7 is
        /// 12, Windows8 is 13 and Windows2012 is 14.
        /// </summary>
        Windows2008,
        Windows7,
        Windows8,
        Windows2012
    }
    
    // Processor Info Structure
    struct ProcessorInfo
    {
        /// <summary>
        /// In a zeroed ProcessorInfo this field holds AMD486DX rather than UNKNOWN, so code that
        /// needs an unknown result must set UNKNOWN explicitly.
        /// </summary>
        public ProcessorModel Processor;
        public Manufacturer Manufacturer;
        public byte Family;
        /// <summary>
        /// ExFamily is an int while the other numeric fields are bytes, so it can hold values above
        /// 255.
        /// </summary>
        public int ExFamily;
        public byte Model;
        public byte ExModel;
        public byte Stepping;
    }
}
