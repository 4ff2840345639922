/*
 * Fields that shape a location result: a numeric status, a top-level address, and content holding
 * an address, its detail parts and a point. The nested types are marked Serializable; the point's
 * x and y are strings, while city_code is an int.
 */
using System;

namespace UtilityTools.Project.Base
{
    public class GPSData
    {
        [Serializable]
        public class Point{

            public string x;

            public string y;
        }
        [Serializable]
        public class Address_Detail{

            public string city;

            public int city_code;

            public string district;

            public string province;

            public string street;

            public string street_number;
        }
        public string address;
        [Serializable]
        public class Content{

            public string address;

            public Address_Detail address_detail;

            public Point point;
        }

        public Content content;

        public int status;
    }
}
