/*
 * Declares managed views of Windows Firewall COM interfaces and the enums their properties use. A
 * profile exposes GloballyOpenPorts, a collection that accepts INetFwOpenPort entries through Add
 * and can be walked with foreach; each entry carries a name, IP version, protocol, port, scope and
 * enabled flag. Because the interfaces are dual, calls go through vtable slots in declaration
 * order, so each member, including the reserved placeholders, must keep its position for a call to
 * reach the matching COM method.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Security;

    //
    // Enumeration type for NET_FW_IP_VERSION_
    //
    [ComVisible(false)]
    public enum NET_FW_IP_VERSION_
    {
        /// <summary>
        /// Values count from 0, so V4 is 0, V6 is 1, ANY is 2 and MAX is 3.
        /// </summary>
        NET_FW_IP_VERSION_V4 = 0,
        NET_FW_IP_VERSION_V6,
        NET_FW_IP_VERSION_ANY,
        NET_FW_IP_VERSION_MAX
    }

    //
    // Enumeration type for NET_FW_SCOPE_
    //
    [ComVisible(false)]
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0,
        NET_FW_SCOPE_LOCAL_SUBNET,
        NET_FW_SCOPE_CUSTOM,
        NET_FW_SCOPE_MAX
    }

    //
    // Enumeration type for NET_FW_IP_PROTOCOL_
    //
    [ComVisible(false)]
    public enum NET_FW_IP_PROTOCOL_
    {
        /// <summary>
        /// TCP and UDP use their standard IP protocol numbers, 6 and 17; ANY is 256, outside the
        /// 0–255 protocol range, so it cannot equal a real protocol.
        /// </summary>
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17,
        NET_FW_IP_PROTOCOL_ANY = 256
    }

    [ComImport]
    [Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable
        | TypeLibTypeFlags.FNonExtensible)]
    public interface INetFwOpenPort
    {
        /// <summary>
        /// The DispId on the property and on each accessor must match the COM dispatch number for
        /// late-bound calls; the name travels as a BSTR in both directions.
        /// </summary>
        [DispId(1)]
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1)]
            get;

            [param: In, MarshalAs(UnmanagedType.BStr)]
            [DispId(1)]
            set;
        }

        [DispId(2)]
        NET_FW_IP_VERSION_ IpVersion
        {
            [DispId(2)]
            get;

            [param: In]
            [DispId(2)]
            set;
        }

        [DispId(3)]
        NET_FW_IP_PROTOCOL_ Protocol
        {
            [DispId(3)]
            get;

            [param: In]
            [DispId(3)]
            set;
        }

        [DispId(4)]
        int Port
        {
            [DispId(4)]
            get;

            [param: In]
            [DispId(4)]
            set;
        }

        [DispId(5)]
        NET_FW_SCOPE_ Scope
        {
            [DispId(5)]
            get;

            [param: In]
            [DispId(5)]
            set;
        }

        // Unused slots that keep the vtable layout of the COM interface.
        void ReservedSlot1();

        void ReservedSlot2();

        /// <summary>
        /// Enabled follows both reserved slots, so removing either one would shift its accessors
        /// onto a different COM method.
        /// </summary>
        [DispId(7)]
        bool Enabled
        {
            [DispId(7)]
            get;

            [param: In]
            [DispId(7)]
            set;
        }
    }

    [ComImport]
    [Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable
        | TypeLibTypeFlags.FNonExtensible)]
    public interface INetFwOpenPorts : IEnumerable
    {
        // Unused slot that keeps the vtable layout of the COM interface.
        void ReservedSlot1();

        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)]INetFwOpenPort Port);

        // Unused slots that keep the vtable layout of the COM interface.
        void ReservedSlot2();

        void ReservedSlot3();

        /// <summary>
        /// DispId -4 is the standard COM new-enum id; the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, and new hides the inherited IEnumerable method so that
        /// this COM slot is the one called.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler,
            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport]
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable
        | TypeLibTypeFlags.FNonExtensible)]
    public interface INetFwProfile
    {
        // Unused slot that keeps the vtable layout of the COM interface.
        void ReservedSlot1();

        [DispId(2)]
        bool FirewallEnabled
        {
            [DispId(2)]
            get;

            [param: In]
            [DispId(2)]
            set;
        }

        // Unused slots that keep the vtable layout of the COM interface.
        void ReservedSlot2();

        void ReservedSlot3();

        void ReservedSlot4();

        void ReservedSlot5();

        void ReservedSlot6();

        void ReservedSlot7();

        void ReservedSlot8();

        void ReservedSlot9();

        /// <summary>
        /// Read-only; its getter sits after eight reserved slots, and each of them must stay for
        /// the call to land here.
        /// </summary>
        [DispId(8)]
        INetFwOpenPorts GloballyOpenPorts
        {
            [DispId(8)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
