using System.Collections.Generic;

namespace ru.albevex.orbix.socialNetworks {
    /// <summary>
    /// Friend data from a social network: the player's own network id plus each friend's id and
    /// picture address.
    /// </summary>
    public class FriendsResult {
        public struct Item {
            public string userId;
            public string pictureUrl;
        }

        public string userId;

        public List<Item> friends;  

        /// <summary>
        /// Builds the id array sent to the server in SocialConnectRequest. Friend ids come first,
        /// in list order; a fixed list of extra ids is appended only in editor builds.
        /// Throws if friends is null.
        /// </summary>
        public string[] GetIds() {
            var res = new List<string>();
            foreach (var key in this.friends) {
                res.Add(key.userId);
            }

#if UNITY_EDITOR
	        // In editor builds these ids are added whatever the friend list holds, so the server
	        // receives them as friends there.
	        res.AddRange(new List<string> {
		        "fb__ashwdww123",
		        "fb__userone888@mail.example",
		        "fb__1studio.test@mail.example",
		        "fb__ashwdww",
		        "fb__sampleuser",
		        "fb__sampleuser@mail.example",
		        "fb__Tester1",
		        "fb__Tester2",
		        "fb__demo507",
		        "fb__demo5077",
		        "fb__demo50777",
		        "fb__ash",
		        "fb__testerprog@mail.example",
		        "fb__user.two@mail.example",
		        "fb__SoundersBuild",
		        "fb__userthree@mail.example",
		        "fb__Tester123",
		        "fb__3studio.test@mail.example",
		        "fb__mna",
		        "fb__Mna2",
		        "fb__A0F774BA-64D3-4ACB-B97C-EC4B52B4D7DB",
		        "fb__dvd1",
		        "fb__dvdvd",
		        "fb__izm1",
		        "fb__Tester3",
		        "fb__Mna7",
		        "fb__Mna8",
		        "fb__dvdww",
		        "fb__Mna7e",
		        "fb__Mna9",
		        "fb__Mna@",
		        "fb__NIA",
		        "fb__tstlvl1",
		        "fb__Testerww",
		        "fb__userfour@mail.example",
		        "fb__Mna@du",
		        "fb__Mna10",
		        "fb__dwdw",
		        "fb__user.five@mail.example",
		        "fb__usersix@mail.example",
		        "fb__1000001@mail.example",
		        "fb__user.seven@mail.example",
		        "fb__Mna101",
		        "fb__Mna5",
		        "fb__3",
		        "fb__dvdwwd",
		        "fb__dvdwwwe3",
		        "fb__user.eight@mail.example",
		        "fb__dvd123",
		        "fb__dvd123111",
		        "fb__Testerw",
		        "fb__asw",
		        "fb__tst_lvl1",
		        "fb__usernine8887@mail.example",
		        "fb__ddd",
		        "fb__dwdwdd",
		        "fb__Tesster",
		        "fb__sss",
		        "fb__dmtr",
		        "fb__wswswws",
		        "fb__wswswwss",
		        "fb__wswswwsss",
		        "fb__dwdwd",
		        "fb__e8009fbcf97a825da4919f72fe33424f",
		        "fb__dwdwdg",
		        "fb__C3D5C318-A53E-41E6-8E91-BC8ED36E65D9",
		        "fb__wswswwsssd",
		        "fb__844AF8BE-7D78-4AA7-BE41-18B5351751E5",
		        "fb__studio.test@mail.example",
		        "fb__userone88@mail.example",
		        "fb__dwd",
		        "fb__dwd2",
		        "fb__Mna",
		        "fb__dwd0",
		        "fb__Mna3",
		        "fb__dvd",
		        "fb__Mna4",
		        "fb__Mna6",
		        "fb__dwdwddd",
		        "fb__dwdwddds",
		        "fb__dwdwdddss",
		        "fb__Tester"
	        });
#endif
            return res.ToArray();
        }

        /// <summary>
        /// Matches ids after trimming both sides, so " abc" and "abc " compare equal. Returns the
        /// first match, or null when none matches; a null id or a friend with a null userId throws.
        /// </summary>
        public string GetPictureUrl(string id) {
            foreach (var a in this.friends) {
                if (a.userId.Trim() == id.Trim()) {
                    return a.pictureUrl;
                }
            }

            return null;
        }
    }
}
