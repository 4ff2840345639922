/*
 * Bundles a sender, an age and a name as one payload. ToString gives, for example,
 * sender=Cube,age=3,name=A.
 */
using UnityEngine;

namespace UtilityTools
{
    public class NotificationContent
    {
        public GameObject Sender { get; set; }
        public int Age { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format("sender={0},age={1},name={2}", Sender.name, Age, Name);
        }
    }
}
