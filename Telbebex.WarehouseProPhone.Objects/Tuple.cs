/*
 * Defines serializable tuples of two to five items; each arity inherits the one before and adds
 * one more settable Item property, so Tuple<T1, T2, T3> carries Item1 to Item3. There are no
 * constructors, so items are set after creation.
 */
using System.Runtime.Serialization;

namespace Telbebex.WarehouseProPhone.Objects
{
    [DataContract]
    public class Tuple<T1, T2> : ObjectBase
    {
        [DataMember]
        public T1 Item1 { get; set; }

        [DataMember]
        public T2 Item2 { get; set; }
    }

    [DataContract]
    public class Tuple<T1, T2, T3> : Tuple<T1, T2>
    {
        [DataMember]
        public T3 Item3 { get; set; }
    }

    [DataContract]
    public class Tuple<T1, T2, T3, T4> : Tuple<T1, T2, T3>
    {
        [DataMember]
        public T4 Item4 { get; set; }
    }

    [DataContract]
    public class Tuple<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4>
    {
        [DataMember]
        public T5 Item5 { get; set; }
    }
}
