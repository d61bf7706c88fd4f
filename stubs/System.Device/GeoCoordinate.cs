// Stand-in for System.Device.Location.GeoCoordinate from System.Device.dll, which Mono does not ship.
// Only the members the project calls; it crosses WCF as a plain data contract.
using System.Runtime.Serialization;

namespace System.Device.Location
{
    [DataContract]
    public class GeoCoordinate
    {
        public GeoCoordinate()
        {
        }

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double HorizontalAccuracy { get; set; }
    }
}
