/*
 * Represents a login account or a user group, either local or domain-scoped, with a list of
 * per-right camera grants and links to groups and members. Objects are built from a user XML
 * element, from credentials, or through the domain and group factories. Stored rights are merged
 * with default rights derived from the admin flag. IsAllowed combines the object's own grants with
 * those of every group it belongs to. Membership is kept on both sides: a group's members list and
 * each member's groups list. Rights and membership lists are guarded by separate locks, and the
 * object is written back to XML in the same layout the loading constructor reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Security.Principal;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// UserKind tells a user from a group. SecurityScope and Domain identify where the account
    /// lives, and the rights list holds one entry per right bit, each granting All, None or a
    /// camera List.
    /// </summary>
    [Serializable]
    [System.Reflection.Obfuscation]
    public class CCUser : IComparable<CCUser>
    {
        /// <summary>
        /// Guards the rights list in the accessors, lookups, CleanRights and the rights part of XML
        /// writing.
        /// </summary>
        private object oLockRights = new object();
        /// <summary>
        /// Guards the members and groups lists, which membership operations change on two objects
        /// at once.
        /// </summary>
        private object oLockMember = new object();

        internal string name;
        internal string pass;
        internal bool isAdmin;
        /// <summary>
        /// A fresh random value for every object until UpdateID replaces it.
        /// </summary>
        private Guid id = Guid.NewGuid();

        public Guid Id => id;

        /// <summary>
        /// This is used when we need to update the ID with a Global:Name ID. E.g. after load
        /// </summary>
        /// <param name="newId"></param>
        public void UpdateID(Guid newId)
        {
            // Only this field changes; anything that stored the previous Id keeps it.
            id = newId;
        }

        public string Name
        {
            get => name;

            set
            {
                if (name != value)
                {
                    this.name = value;
                }
            }
        }

        public string Password
        {
            get => pass;

            set
            {
                if (pass != value)
                {
                    pass = value;
                }
            }
        }

        public bool IsAdmin
        {
            get => isAdmin;

            set
            {
                isAdmin = value;
            }
        }

        private List<CCUserCamerasRights> rights;
        /// <summary>
        /// The getter returns a new list holding the same right objects, so adding to or removing
        /// from it leaves the user unchanged, but editing an entry does change the user. The setter
        /// keeps the caller's list itself.
        /// </summary>
        public List<CCUserCamerasRights> UserRights
        {
            get
            {
                lock (oLockRights)
                {
                    return new List<CCUserCamerasRights>(rights);
                }
            }
            set
            {
                lock (oLockRights)
                {
                    rights = value;
                }
            }
        }

        public Scope SecurityScope
        {
            get;
            private set;
        }

        public UserType UserKind
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the domain if SecurityScope = Domain
        /// </summary>
        public string Domain
        {
            get;
            private set;
        }

        public string UserPrincipalName
        {
            get;
            private set;
        }

        public SecurityIdentifier SID
        {
            get;
            private set;
        }

        /// <summary>
        /// User's name or UPN if domain user
        /// </summary>
        public string NameInScope
        {
            get
            {
                if ((Scope.Local == SecurityScope) || string.IsNullOrEmpty(UserPrincipalName))
                {
                    return Name;
                }

                return UserPrincipalName;
            }
        }

        /// <summary>
        /// Every constructor sets this to true; nothing else in this class reads it.
        /// </summary>
        public bool IsMapped
        {
            get;
            set;
        }

        /// <summary>
        /// Reads attributes and child elements in the layout WriteToXml produces, then fills in
        /// every right the XML left out. With a null element only the defaults are applied, so the
        /// user is a non-admin normal user with no name.
        /// </summary>
        public CCUser(int docVersion, XmlElement xmlElem)
        {
            isAdmin = false;
            rights = new List<CCUserCamerasRights>();
            if (null != xmlElem)
            {
                // Missing attributes keep their fallbacks: admin stays false and type becomes
                // UserType.User.
                isAdmin = XmlHelper.LoadAttributeBoolString(xmlElem, "admin", isAdmin);

                UserKind = (UserType)XmlHelper.LoadAttributeInt(xmlElem, "type", (int)UserType.User);
                name = XmlHelper.LoadElementString(xmlElem, "name");
                pass = XmlHelper.LoadElementString(xmlElem, "pass");

                UserPrincipalName = XmlHelper.LoadElementString(xmlElem, "upn", string.Empty);

                // A SID string that cannot be parsed is logged and SID stays null, so loading
                // continues for that user.
                string sid = XmlHelper.LoadElementString(xmlElem, "sid", string.Empty);
                if (!string.IsNullOrEmpty(sid))
                {
                    try
                    {
                        SID = new SecurityIdentifier(sid);
                    }
                    catch (Exception exc)
                    {
                        Utility.Logging.HandleSilent(exc, "CCUser load SID from SDDL <<{0}>>", sid);
                        SID = null;
                    }
                }

                // The scope element's type attribute gives the scope and its text gives the
                // domain. Domain scope is kept only when the domain text is non-empty, so any user
                // loaded as Domain has a Domain value.
                XmlNode scopeNode = xmlElem["scope"];
                if (scopeNode != null)
                {
                    SecurityScope = (Scope)XmlHelper.LoadAttributeInt(scopeNode, "type", (int)Scope.Local);
                    string domain = scopeNode.InnerText;
                    if (Scope.Domain == SecurityScope)
                    {
                        if (!string.IsNullOrEmpty(domain))
                        {
                            Domain = domain;
                        }
                        else
                        {
                            // manipulated config with scope == domain but empty domain? default to local
                            SecurityScope = Scope.Local;
                        }
                    }
                }
                else
                {
                    // if not specified, expect local/normal setting
                    SecurityScope = Scope.Local;
                }

                // Each right is added with bUpdate true, so the first entry loaded for a right bit
                // wins and later duplicates are dropped.
                XmlElement rightsList = xmlElem["rights"];
                if (rightsList != null)
                {
                    foreach (XmlElement xmlRights in rightsList.ChildNodes)
                    {
                        CCUserCamerasRights newRight = new CCUserCamerasRights(docVersion, xmlRights);

                        // Both copies keep the combined right's All, None or List setting and its
                        // camera list, and differ only in RightID. Neither copy is added if a
                        // right with that ID is already present.
                        if (newRight.RightID == (uint)UserRightOptions.LiveAndRecordDevice)
                        {
                            // LiveAndRec rights are always split up

                            // Add both live and record rights, with the access settings of LiveAndRec
                            CCUserCamerasRights liveRight = new CCUserCamerasRights(newRight);
                            CCUserCamerasRights recRight = new CCUserCamerasRights(newRight);

                            liveRight.UpdateNormalView(true);
                            recRight.UpdateNormalView(false);

                            AddRight(liveRight, true);
                            AddRight(recRight, true);
                        }
                        else
                            if (newRight.RightID == (uint)UserRightOptions.ViewAVP_System_Settings)
                        {
                            // AVP system settings are no camera right: any grant applies to all cameras
                            CCUserCamerasRights.CameraRightsApply right = CCUserCamerasRights.CameraRightsApply.All;
                            // A List setting from the XML becomes All, and its camera list is
                            // discarded.
                            if (newRight.CamRightAppliesTo == CCUserCamerasRights.CameraRightsApply.None)
                            {
                                right = CCUserCamerasRights.CameraRightsApply.None;
                            }
                            CCUserCamerasRights systemRight = new CCUserCamerasRights(right, (uint)UserRightOptions.ViewAVP_System_Settings);
                            AddRight(systemRight, true);
                        }
                        else
                        {
                            AddRight(newRight, true);
                        }
                    }
                }
                XmlElement groupList = xmlElem["groups"];
                if (groupList != null)
                {
                    // Only the group names are kept here. They are not linked to group objects,
                    // and IsMemberOf(string) is the only place in this class that uses them.
                    groupnamesFromXml = new List<string>(groupList.ChildNodes.Count);
                    foreach (XmlElement xmlGroupname in groupList.ChildNodes)
                    {
                        groupnamesFromXml.Add(xmlGroupname.InnerText);
                    }
                }
            }
            // Runs after the XML rights so that only missing right bits get defaults. For example,
            // a non-admin whose XML holds a None entry for a bit that NormalUser grants keeps
            // None, and a bit absent from the XML gets All.
            uint rightsTmp = isAdmin ? (uint)UserRightMasks.All : (uint)UserRightMasks.NormalUser;
            CreateRights(rightsTmp, true);
            IsMapped = true;
        }


        /// <summary>
        /// Defaults are added with bUpdate false, so the list starts with exactly one entry per bit
        /// in UserRightMasks.All.
        /// </summary>
        public CCUser(string initName, string initPass, bool initAdmin)
        {
            name = initName;
            pass = initPass;
            isAdmin = initAdmin;
            rights = new List<CCUserCamerasRights>();
            uint rightsTmp = isAdmin ? (uint)UserRightMasks.All : (uint)UserRightMasks.NormalUser;
            CreateRights(rightsTmp, false);

            SecurityScope = Scope.Local;
            UserKind = UserType.User;
            IsMapped = true;
        }

        /// <summary>
        /// SecurityScope and UserKind are not set here, so they keep their enums' default values.
        /// Every right starts as None.
        /// </summary>
        public CCUser(string initName) // Used to add a user for which login credentials have not been provided
        {
            name = initName;
            pass = "";
            isAdmin = false;
            rights = new List<CCUserCamerasRights>();
            CreateRights((uint)UserRightMasks.None, false);
            IsMapped = true;
        }

        /// <summary>
        /// Used only through CreateDomainObject. The password is empty, every NormalUser right is
        /// granted, and the scope is always Domain.
        /// </summary>
        private CCUser(string logonName, string domain, string userPrincipalName, UserType userType)
        {
            name = logonName;
            pass = string.Empty;
            isAdmin = false;
            Domain = domain;
            UserPrincipalName = userPrincipalName;

            rights = new List<CCUserCamerasRights>();

            CreateRights((uint)UserRightMasks.NormalUser, false);

            SecurityScope = Scope.Domain;
            UserKind = userType;

            IsMapped = true;
        }

        public static CCUser CreateLocalGroup(string groupname)
        {
            // Builds a local account with a null password and admin false, then turns it into a
            // group. Its rights follow the NormalUser defaults.
            return new CCUser(groupname, null, false) { UserKind = UserType.UserGroup };
        }

        public static CCUser CreateDomainObject(string domain, string name, string userPrincipalName, bool isGroup, SecurityIdentifier sid)
        {
            return CreateDomainObject(domain, name, userPrincipalName, isGroup, sid, false);
        }

        /// <summary>
        /// When name is null or empty, the UPN is used as the logon name, so Name, DiffersSlim and
        /// CompareTo have a value to work with.
        /// </summary>
        public static CCUser CreateDomainObject(string domain, string name, string userPrincipalName, bool isGroup, SecurityIdentifier sid, bool isEmptyUser)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = userPrincipalName; // We need _SOME_ name
            }

            CCUser newUser = new CCUser(name, domain, userPrincipalName, isGroup?UserType.UserGroup:UserType.User);
            newUser.SID = sid;

            // Replaces the NormalUser defaults with one None entry per right bit, so an empty
            // domain object starts with no permissions.
            if (isEmptyUser)
            {
                newUser.ClearRights();
                newUser.CreateRights((uint)UserRightMasks.None, false);
            }

            return newUser;
        }

        /// <summary>
        /// When bUpdate is false the right is appended without any check. When it is true the right
        /// is skipped if GetRight finds any entry whose ID bits lie within right.RightID. This
        /// method does not take oLockRights itself.
        /// </summary>
        private void AddRight(CCUserCamerasRights right, bool bUpdate)
        {
            bool bInsert = true;
            if (bUpdate)
            {
                bInsert = (null == GetRight(right.RightID));
            }

            if (bInsert)
            {
                this.rights.Add(right);
            }
        }

        /// <summary>
        /// Walks the 32 bits from 0x1 upward and creates one right for each bit set in
        /// UserRightMasks.All. The right is All when desiredRights also has that bit, and None
        /// otherwise. For example, a bit present in All but missing from desiredRights yields a
        /// None entry for that bit.
        /// </summary>
        private void CreateRights(uint desiredRights, bool bUpdate)
        {
            uint currentRight = 0x00000001;
            uint AllRightVal = (uint)UserRightMasks.All;

            for (int i = 0; i < 32; ++i)
            {
                if (0 != (AllRightVal & currentRight))
                {
                    CCUserCamerasRights newRight = new CCUserCamerasRights((0 != (desiredRights & currentRight)) ? CCUserCamerasRights.CameraRightsApply.All : CCUserCamerasRights.CameraRightsApply.None, currentRight);
                    AddRight(newRight, bUpdate);
                }
                currentRight <<= 1;
            }
        }

        /// <summary>
        /// Installs a new empty list instead of clearing the old one, so lists already handed out
        /// keep their contents. This method does not take oLockRights.
        /// </summary>
        public void ClearRights()
        {
            this.rights = new List<CCUserCamerasRights>();
        }

        /// <summary>
        /// Returns the first stored right whose ID bits are all contained in rightId, not only an
        /// exact match. Querying 0x6, for example, can return an entry with ID 0x2 or 0x4,
        /// whichever comes first in the list.
        /// </summary>
        public CCUserCamerasRights GetRight(uint rightId)
        {
            lock (oLockRights)
            {
                if (rights != null)
                {
                    foreach (CCUserCamerasRights right in rights)
                    {
                        if ((right.RightID & rightId) == right.RightID)
                        {
                            return right;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same containment test as GetRight but collects every match, skipping null
        /// entries, so a mask query returns entries for several right bits.
        /// </summary>
        public List<CCUserCamerasRights> GetRights(uint rightId)
        {
            var gr = new List<CCUserCamerasRights>();
            lock (oLockRights)
            {
                if (rights != null)
                {
                    foreach (CCUserCamerasRights right in rights)
                    {
                        if (right != null && (right.RightID & rightId) == right.RightID)
                        {
                            gr.Add(right);
                        }
                    }
                }
            }
            return gr;
        }

        /// <summary>
        /// Key = name of group
        /// Value = CCUserCamerasRights object same as from GetRights(), but null if not found in this group (not allowed there)
        /// </summary>
        /// <param name="rightId"></param>
        /// <returns></returns>
        public Dictionary<string, CCUserCamerasRights> GetInheritedRight(uint rightId)
        {
            // Returns null, not an empty dictionary, when the object belongs to no group. Groups
            // that share a name are reported only once, under the first one found.
            Dictionary<string, CCUserCamerasRights> gr = null;

            lock (oLockMember)
            {
                if (groups != null && groups.Count > 0)
                {
                    gr = new Dictionary<string, CCUserCamerasRights>();
                    foreach (CCUser group in groups)
                    {
                        if (group != null && !gr.ContainsKey(group.Name))
                        {
                            gr.Add(group.Name, group.GetRight(rightId));
                        }
                    }
                }
            }
            return gr;
        }

        /// <summary>
        /// Key = name of group
        /// Value = CCUserCamerasRights objects same as from GetRights(), but empty list if not found in this group (not allowed there)
        /// </summary>
        /// <param name="rightId"></param>
        /// <returns></returns>
        public Dictionary<string, List<CCUserCamerasRights>> GetInheritedRights(uint rightId)
        {
            // Returns null when the object belongs to no group. Only one group per name is
            // included, which also limits what IsAllowed sees from groups that share a name.
            Dictionary<string, List<CCUserCamerasRights>> gr = null;

            lock (oLockMember)
            {
                if (groups != null && groups.Count > 0)
                {
                    gr = new Dictionary<string, List<CCUserCamerasRights>>();
                    foreach (CCUser group in groups)
                    {
                        if (group != null && !gr.ContainsKey(group.Name))
                        {
                            gr.Add(group.Name, group.GetRights(rightId));
                        }
                    }
                }
            }
            return gr;
        }

        public bool IsAllowed(uint rightId)
        {
            // A right that is not entirely within AllCamera is logged and denied. The others are
            // checked with no camera and with any single allowed right being enough.
            if ((rightId & (uint)UserRightOptions.AllCamera) != rightId)
            {
                Logging.qualeliaLogger.LogFormat(Level.Warning, "The right with id {0} is not defined as a ALL-CAMERA ON/OFF right", rightId);
                return false;
            }

            return IsAllowed(null, rightId, true);
        }

        public bool IsAllowed(string cameraId, uint rightId)
        {
            return IsAllowed(cameraId, rightId, false);
        }

        /// <summary>
        /// Admins are always allowed. Otherwise the object's own matching rights and every group's
        /// matching rights are pooled and grouped by RightID. Within each group the best entry
        /// wins, so a group's All outranks the user's own None for the same bit. With no matching
        /// rights at all the loop never runs and the result is false.
        /// </summary>
        public bool IsAllowed(string cameraId, uint rightId, bool bOneIsSufficient)
        {
            if (this.isAdmin)
            {
                return true;
            }

            List<CCUserCamerasRights> crights = new List<CCUserCamerasRights>();

            crights.AddRange(GetRights(rightId));

            Dictionary<string, List<CCUserCamerasRights>> inherited = GetInheritedRights(rightId);

            if (inherited != null)
                foreach (var rights in inherited.Values)
                    crights.AddRange(rights);

            // All-camera rights ignore any camera ID passed in, so the List scan below is skipped
            // and only the best entry's setting counts.
            if ((rightId & (uint)UserRightOptions.AllCamera) == rightId)
            {
                // if the right is an all camera right then don't check against any camera ids
                cameraId = null;
            }

            // Each group holds all entries for one right bit, from the user and from the groups.
            // When rightId is a mask there can be several groups.
            var groupRights = crights.GroupBy(r => r.RightID).ToList();

            for (int i = 0; i < groupRights.Count; i++)
            {
                var rightCollection = groupRights[i].ToList();

                // Sorting by CompareTo orders entries All, then List, then None, so the first
                // entry is the most permissive one.
                rightCollection.Sort();

                var firstRight = rightCollection.FirstOrDefault();
                if (firstRight == null)
                    return false;

                bool rightIsAllowed = false;

                // Every List entry is checked in sorted order, so a camera granted by any group's
                // list counts. The scan stops at the first None, because only None entries follow.
                if (!string.IsNullOrEmpty(cameraId) && firstRight.CamRightAppliesTo == CCUserCamerasRights.CameraRightsApply.List)
                {
                    for (int x = 0; x < rightCollection.Count; x++)
                    {
                        if (rightCollection[x].CamRightAppliesTo != CCUserCamerasRights.CameraRightsApply.List)
                        {
                            // no point to look for more items in the list (other than a list)
                            break;
                        }
                        if (rightCollection[x].IsAllowed(cameraId))
                        {
                            rightIsAllowed = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Without a camera, or when the best entry is All or None, the answer is
                    // simply whether the best entry is anything other than None.
                    rightIsAllowed = firstRight.CamRightAppliesTo != CCUserCamerasRights.CameraRightsApply.None;
                }

                // Any-mode returns true at the first allowed bit. All-mode returns false at the
                // first denied bit. Otherwise the last group decides. For example, with rightId
                // A|B in all-mode, A allowed and B denied returns false at B.
                if ((i >= groupRights.Count - 1) || (bOneIsSufficient && rightIsAllowed) || (!bOneIsSufficient && !rightIsAllowed))
                {
                    return rightIsAllowed;
                }
            }

            return false;
        }

        /// <summary>
        /// Brings List rights in line with the cameras that exist now. A null list counts as no
        /// cameras.
        /// </summary>
        public void CleanRights(List<string> currentCamIDs)
        {
            if (null == currentCamIDs)
            {
                currentCamIDs = new List<string>();
            }

            lock (oLockRights)
            {
                // Loops over a copy so entries can be removed from rights while it runs.
                List<CCUserCamerasRights> oldRights = rights.ToList();

                foreach (CCUserCamerasRights right in oldRights)
                {
                    // Entries whose ID shares no bit with UserRightMasks.All are removed from
                    // rights. The others are adjusted only when they are lists.
                    if ((right.RightID & (uint)UserRightMasks.All) > 0)
                    {
                        if (right.CamRightAppliesTo == CCUserCamerasRights.CameraRightsApply.List)
                        {
                            // Camera IDs that no longer exist are removed from the right's own
                            // list in place.
                            List<string> oldAllowedCams = right.AllowedCamerasList.ToList();

                            foreach (string cam in oldAllowedCams)
                            {
                                if (!currentCamIDs.Contains(cam))
                                {
                                    right.AllowedCamerasList.Remove(cam);
                                }
                            }

                            // A list that still covers as many cameras as exist becomes All with
                            // an empty list. For example, three cameras listed out of three
                            // cameras present gives All. With no cameras at all, only
                            // BasicOrLiveOnly bits stay All and every other bit becomes None. A
                            // list that has become empty while cameras exist becomes None.
                            if (right.AllowedCamerasList.Count == currentCamIDs.Count)
                            {
                                // This way we will always have an up-to-date rights
                                if (currentCamIDs.Count > 0)
                                {
                                    right.CamRightAppliesTo = CCUserCamerasRights.CameraRightsApply.All;
                                    right.AllowedCamerasList.Clear();
                                }
                                else
                                {
                                    // no cameras, then only the basic rights stay allowed
                                    right.CamRightAppliesTo = (0 != (right.RightID & (uint)UserRightMasks.BasicOrLiveOnly)) ? CCUserCamerasRights.CameraRightsApply.All : CCUserCamerasRights.CameraRightsApply.None;
                                }
                            }
                            else
                                if (right.AllowedCamerasList.Count <= 0)
                            {
                                // kick it off, and check what to do with it next time
                                right.CamRightAppliesTo = CCUserCamerasRights.CameraRightsApply.None;
                            }
                        }
                    }
                    else
                    {
                        // if a right is under none of the valid masks, then kick it off (can happen that 1 right was added in a previous version of the software)
                        rights.Remove(right);
                    }
                }
            }
        }

        /// <summary>
        /// Attribute and element names must match the loading constructor: admin, type, name, pass,
        /// upn, sid, scope, rights, then members and groups.
        /// </summary>
        private void WriteToXml(XmlElement elem)
        {
            XmlHelper.AddAttribute(elem, "admin", this.isAdmin);

            XmlHelper.AddAttribute(elem, "type", (int)UserKind);

            XmlHelper.AddElement(elem, "name", this.name);
            XmlHelper.AddElement(elem, "pass", this.pass);

            XmlHelper.AddElement(elem, "upn", UserPrincipalName ?? string.Empty);
            // SID is written as its string form, which the loading constructor parses back. An
            // empty string means no SID.
            XmlHelper.AddElement(elem, "sid", SID == null ? string.Empty : SID.Value ?? string.Empty);

            // The scope element always gets the domain text (empty for local users) and the
            // numeric scope as its type attribute.
            XmlElement scopeElem = XmlHelper.AddElement(elem, "scope", Domain ?? string.Empty);
            XmlHelper.AddAttribute(scopeElem, "type", (int)SecurityScope);

           
            lock (oLockRights)
            {
                // Each right is written with CCUserCamerasRights.WriteToXml into its own right
                // element, in list order, while rights is locked.
                XmlElement rightsNode = elem.OwnerDocument.CreateElement("rights");
                elem.AppendChild(rightsNode);
                foreach (CCUserCamerasRights right in rights)
                {
                    rightsNode.AppendChild(right.WriteToXml(rightsNode.OwnerDocument.CreateElement("right")));
                }
            }

            lock (oLockMember)
            {
                // A members element appears only after members has been created. The loading
                // constructor does not read it, so members have to be rebuilt from the members'
                // own group names.
                if (this.members != null)
                {
                    XmlElement memberNode = elem.OwnerDocument.CreateElement("members");
                    foreach (CCUser member in this.members)
                    {
                        XmlHelper.AddElement(memberNode, "member", member.Name.ToString());
                    }
                    elem.AppendChild(memberNode);
                }

                if (this.groups != null)
                {
                    XmlElement groupNode = elem.OwnerDocument.CreateElement("groups");
                    foreach (CCUser group in this.groups)
                    {
                        XmlHelper.AddElement(groupNode, "group", group.Name.ToString());
                    }
                    elem.AppendChild(groupNode);
                }
            }

            return;
        }

        /// <summary>
        /// Writes into an element of the given document but does not attach it; the caller appends
        /// it.
        /// </summary>
        internal XmlElement CreateXmlElement(XmlDocument xmlDoc)
        {
            XmlElement userElem = xmlDoc.CreateElement("user");

            WriteToXml(userElem);

            return userElem;
        }

        /// <summary>
        /// Produces a standalone document whose root is the user element, the same content that
        /// CreateXmlElement builds.
        /// </summary>
        public string GetXmlAsString()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user");
            WriteToXml(root);
            doc.AppendChild(root);
            return doc.OuterXml;
        }

        /// <summary>
        /// Compares identity only: scope and kind, plus the name ignoring case, and for domain
        /// objects also the domain ignoring case. A null other counts as different.
        /// </summary>
        public bool DiffersSlim(CCUser otherUser)
        {
            if (null == otherUser)
            {
                return true;
            }

            if (SecurityScope != otherUser.SecurityScope ||
                UserKind != otherUser.UserKind)
            {
                return true;
            }

            if (Scope.Local == SecurityScope)
            {
                if (string.Compare(otherUser.Name, Name, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return true;
                }
            }
            else
            {
                if (string.Compare(otherUser.Name, Name, StringComparison.OrdinalIgnoreCase) != 0 ||
                    string.Compare(otherUser.Domain, Domain, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Also compares rights for every bit in UserRightMasks.All, looked up through GetRight. A
        /// bit missing on both sides counts as equal, and a bit missing on only one side counts as
        /// different.
        /// </summary>
        public bool Differs(CCUser otherUser)
        {
            if (DiffersSlim(otherUser))
                return true;

            uint currentRight = 0x00000001;
            uint AllRightVal = (uint)UserRightMasks.All;

            for (int i = 0; i < 32; ++i)
            {
                if (0 != (AllRightVal & currentRight))
                {
                    CCUserCamerasRights myRight = GetRight(currentRight);
                    CCUserCamerasRights otherRight = otherUser.GetRight(currentRight);

                    // Skips to the next bit when both lookups returned null. When only one is null
                    // the objects differ.
                    if (null == otherRight || null == myRight)
                    {
                        if (myRight == otherRight)
                        {
                            currentRight <<= 1;
                            continue;
                        }
                        return true;
                    }

                    if (myRight.Differs(otherRight))
                    {
                        return true;
                    }
                }
                currentRight <<= 1;
            }

            return false;
        }

        /// <summary>
        /// Group only
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public int AssignUsers(List<CCUser> users)
        {
            // Used on a group. The result is the number of users newly added. Null users and users
            // already present are skipped.
            if (null == users)
            {
                return 0;
            }

            lock (oLockMember)
            {
                if (members == null)
                {
                    members = new List<CCUser>();
                }

                int retval = 0;
                foreach (CCUser user in users)
                {
                    if (user != null && !members.Contains(user))
                    {
                        members.Add(user);
                        // Keeps both sides linked: the user's groups list gains this group while
                        // this group's members lock is held.
                        user.RegisterMemberShip(this);
                        retval += 1;
                    }
                }

                return retval;
            }
        }

        /// <summary>
        /// Group only
        /// </summary>
        /// <param name="users"></param>
        public void RemoveUsers(List<CCUser> users)
        {
            // Each user leaves this group's members and loses the back link. A null members list
            // means nothing to do.
            lock (oLockMember)
            {
                if (null != members)
                {
                    foreach (CCUser user in users)
                    {
                        if (null != user)
                        {
                            members.Remove(user);
                            user.UnregisterMemberShip(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the back link from every member before emptying the list, so no user still names
        /// this group.
        /// </summary>
        public void ClearAllUsers()
        {
            lock (oLockMember)
            {
                if (null == members)
                {
                    return;
                }

                foreach (CCUser member in members)
                {
                    member.UnregisterMemberShip(this);
                }

                members.Clear();
            }
        }

        /// <summary>
        /// Adds the group to this object's groups, creating the list if needed. Null groups and
        /// duplicates are ignored. This method does not take this object's lock.
        /// </summary>
        public void RegisterMemberShip(CCUser group)
        {
            if (null == group)
            {
                return;
            }

            if (null == groups)
            {
                groups = new List<CCUser>();
                groups.Add(group);
            }
            else
            {
                if (!groups.Contains(group))
                {
                    groups.Add(group);
                }
            }
        }

        /// <summary>
        /// The counterpart of RegisterMemberShip. It is called by the group's remove methods and
        /// does not lock this object.
        /// </summary>
        void UnregisterMemberShip(CCUser group)
        {
            if (null == group || null == groups)
            {
                return;
            }

            groups.Remove(group);
        }

        /// <summary>
        /// Remove object from Groups
        /// </summary>
        /// <param name="bDomainGroupsOnly">if true, only remove usergroups AND has to be Domain</param>
        public void RemoveUserFromGroups(bool bDomainGroupsOnly = false)
        {
            lock (oLockMember)
            {
                if (null == groups)
                {
                    return;
                }

                // With bDomainGroupsOnly set, only domain-scoped group objects are left, and local
                // groups stay.
                var groupsToIterateOver = bDomainGroupsOnly
                    ? groups.Where(grp => grp.UserKind == UserType.UserGroup && grp.SecurityScope == Scope.Domain)
                    : (IEnumerable<CCUser>)groups;

                // The filtered groups are copied first, because each RemoveUsers call unregisters
                // this object and so changes groups during the loop.
                List<CCUser> oldgroups = new List<CCUser>(groupsToIterateOver);

                oldgroups.ForEach((group) => { group.RemoveUsers(new List<CCUser>() { this }); });
            }
        }

        /// <summary>
        /// Checks only the group names read from XML, matching exactly and with case counted. It
        /// does not look at linked group objects.
        /// </summary>
        internal bool IsMemberOf(string groupName)
        {
            if (groupnamesFromXml == null) return false;

            return this.groupnamesFromXml.Contains(groupName);
        }

        public bool IsMemberOf(CCUser group)
        {
            lock (oLockMember)
            {
                if (group == null || groups == null)
                {
                    return false;
                }

                return groups.Contains(group);
            }
        }

        /// <summary>
        /// Returns sorted group names as new lists, so changing them leaves the membership
        /// unchanged.
        /// </summary>
        public List<string> MemberOfGroupNames
        {
            get
            {
                lock (oLockMember)
                {
                    if (groups == null)
                    {
                        return new List<string>();
                    }

                    List<string> groupNames = groups.Select(gr => gr.Name).ToList();
                    groupNames.Sort();
                    return groupNames;
                }
            }
        }

        /// <summary>
        /// Filled by AssignUsers on a group object. It stays null until then.
        /// </summary>
        private List<CCUser> members;
        /// <summary>
        /// Valid for UserGroup only, returns a SORTED list of Users assigned to this group
        /// </summary>
        public List<string> Members
        {
            get
            {
                lock (oLockMember)
                {
                    if (members == null)
                    {
                        return new List<string>();
                    }

                    List<string> mem = members.Select(m => m.Name).ToList();
                    mem.Sort();
                    return mem;
                }
            }
        }

        /// <summary>
        /// The back links created by RegisterMemberShip. Groups sorts a copy by name using
        /// CompareTo.
        /// </summary>
        private List<CCUser> groups;
        /// <summary>
        /// Valid for User only, returns a SORTED list of the groups this user is assigned to
        /// </summary>
        public List<CCUser> Groups
        {
            get
            {
                lock (oLockMember)
                {
                    if (groups == null)
                    {
                        return new List<CCUser>();
                    }

                    List<CCUser> gr = new List<CCUser>(groups);
                    gr.Sort();
                    return gr;
                }
            }
        }

        public List<CCUser> MemberList
        {
            get
            {
                lock (oLockMember)
                {
                    if (members == null)
                    {
                        return new List<CCUser>();
                    }

                    List<CCUser> mem = new List<CCUser>(members);
                    mem.Sort();
                    return mem;
                }
            }
        }

        /// <summary>
        /// For external referencing method
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="memberList"></param>
        /// <param name="xmlNames"></param>
        internal void GetMemberLists(out List<CCUser> groupList, out List<CCUser> memberList, out List<string> xmlNames)
        {
            // Returns copies of the three lists, with null where a list was never created, so the
            // caller can store a snapshot and later pass it to SetMemberLists.
            lock (oLockMember)
            {
                if (this.groups != null)
                {
                    groupList = new List<CCUser>(groups);
                }
                else { groupList = null; }

                if (this.members != null)
                {
                    memberList = new List<CCUser>(members);
                }
                else { memberList = null; }

                if (this.groupnamesFromXml != null)
                {
                    xmlNames = new List<string>(groupnamesFromXml);
                }
                else
                {
                    xmlNames = null;
                }

            }
        }


        /// <summary>
        /// Stores the given lists themselves, not copies, and does not update the other side of any
        /// link.
        /// </summary>
        internal void SetMemberLists(List<CCUser> groupList, List<CCUser> memberList, List<string> xmlNames)
        {
            lock (oLockMember)
            {
                this.groups = groupList;

                this.members = memberList;

                this.groupnamesFromXml = xmlNames;
            }
        }

        /// <summary>
        /// Orders by Name with the culture-aware string comparison. A null other sorts after this
        /// object.
        /// </summary>
        public int CompareTo(CCUser other)
        {
            if (null == other)
            {
                return -1;
            }

            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// Domain objects show as domain, a backslash, then NameInScope (the UPN when one is set).
        /// Local objects, or objects without a domain, show the plain name.
        /// </summary>
        public override string ToString()
        {
            if ((Scope.Local == SecurityScope) || string.IsNullOrEmpty(Domain))
            {
                return Name;
            }

            return Domain + @"\" + NameInScope;
        }

        /// <summary>
        /// Group names read from the XML groups element. They are carried unresolved until
        /// something links the group objects.
        /// </summary>
        private List<string> groupnamesFromXml;
    }

    /// <summary>
    /// One permission bit, identified by rightId, granted for all cameras, for none, or for the
    /// cameras in listOfAllowedCameras.
    /// </summary>
    [Serializable]
    public class CCUserCamerasRights : IComparable<CCUserCamerasRights>
    {
        public enum CameraRightsApply
        {
            All,
            None,
            List,
        };

        /// <summary>
        /// The all attribute picks All or None, and type gives the right ID, 0 if it is missing.
        /// Any child nodes switch the mode to List and contribute their text as camera IDs, so a
        /// List always round-trips through WriteToXml.
        /// </summary>
        public CCUserCamerasRights(int docVersion, XmlElement xmlElem)
        {
            listOfAllowedCameras = new List<string>();

            if (null != xmlElem)
            {
                bool bIsAll = XmlHelper.LoadAttributeBoolString(xmlElem, "all", false);
                rightAppliesTo = (bIsAll) ? CameraRightsApply.All : CameraRightsApply.None;
                rightId = XmlHelper.LoadAttributeUInt32(xmlElem, "type", 0);

                if (xmlElem.HasChildNodes)
                {
                    rightAppliesTo = CameraRightsApply.List;
                    foreach (XmlElement id in xmlElem.ChildNodes)
                    {
                        listOfAllowedCameras.Add(id.InnerText);
                    }
                }
            }
        }

        public CCUserCamerasRights(CameraRightsApply newRightsAppliesTo, uint rightId)
        {
            rightAppliesTo = newRightsAppliesTo;
            listOfAllowedCameras = new List<string>();
            this.rightId = rightId;
        }

        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list change this right.
        /// </summary>
        public CCUserCamerasRights(List<string> newAllowedCamerasList, uint rightId)
        {
            rightAppliesTo = CameraRightsApply.List;
            this.rightId = rightId;
            listOfAllowedCameras = newAllowedCamerasList;
        }

        /// <summary>
        /// Copies the mode and ID and makes a new camera list. A null original leaves the defaults:
        /// None, ID 0 and a null list.
        /// </summary>
        public CCUserCamerasRights(CCUserCamerasRights org)
        {
            if (org != null)
            {
                rightAppliesTo = org.rightAppliesTo;
                listOfAllowedCameras = org.listOfAllowedCameras == null ? null : new List<string>(org.listOfAllowedCameras);
                rightId = org.rightId;
            }
        }

        /// <summary>
        /// Overwrites the right ID only. The camera setting is kept, which is how the constructor
        /// splits a combined live-and-record right into two copies.
        /// </summary>
        public void UpdateNormalView(bool forLive)
        {
            rightId = forLive ? (uint)UserRightOptions.LiveOnlyDevice : (uint)UserRightOptions.RecordOnlyDevice;
        }

        private CameraRightsApply rightAppliesTo = CameraRightsApply.None;

        public uint RightID
        {
            get { return this.rightId; }
        }

        public CameraRightsApply CamRightAppliesTo
        {
            set { this.rightAppliesTo = value; }
            get { return this.rightAppliesTo; }
        }

        public List<string> AllowedCamerasList
        {
            get { return listOfAllowedCameras; }
            set { listOfAllowedCameras = value; }
        }

        List<string> listOfAllowedCameras;

        private uint rightId;

        /// <summary>
        /// All allows any camera and None allows none. List compares IDs exactly, with case
        /// counted.
        /// </summary>
        public bool IsAllowed(string cameraId)
        {
            if (CameraRightsApply.All == this.rightAppliesTo)
            {
                return true;
            }
            else
                if (CameraRightsApply.List == this.rightAppliesTo)
            {
                foreach (string id in listOfAllowedCameras)
                {
                    if (id == cameraId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Only List writes camera children, one per ID. An empty List therefore writes all=false
        /// with no children and reads back as None.
        /// </summary>
        public XmlElement WriteToXml(XmlElement elem)
        {
            XmlHelper.AddAttribute(elem, "type", rightId);
            if (this.rightAppliesTo == CameraRightsApply.None)
            {
                XmlHelper.AddAttribute(elem, "all", false);
            }
            else
                if (CameraRightsApply.All == this.rightAppliesTo)
            {
                XmlHelper.AddAttribute(elem, "all", true);
            }
            else
            {
                XmlHelper.AddAttribute(elem, "all", false);

                foreach (string id in listOfAllowedCameras)
                {
                    XmlHelper.AddElement(elem, "camera", id);
                }
            }

            return elem;
        }

        /// <summary>
        /// Compares mode and, for List, the cameras in order. The same cameras in a different order
        /// count as different. RightID is not compared.
        /// </summary>
        public bool Differs(CCUserCamerasRights otherRight)
        {
            if (null == otherRight)
            {
                return true;
            }

            if (this.rightAppliesTo != otherRight.CamRightAppliesTo)
            {
                return true;
            }

            if (this.rightAppliesTo == CameraRightsApply.List)
            {
                if (null == AllowedCamerasList || null == otherRight.AllowedCamerasList)
                {
                    return true;
                }

                if (this.AllowedCamerasList.Count != otherRight.AllowedCamerasList.Count)
                {
                    return true;
                }

                for (int i = 0; i < this.AllowedCamerasList.Count; i++)
                {
                    if (AllowedCamerasList[i] != otherRight.AllowedCamerasList[i])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sorts All first, List second and None last, whatever the enum's numeric values are. A
        /// null other sorts after this one.
        /// </summary>
        public int CompareTo(CCUserCamerasRights other)
        {
            if (null == other)
            {
                return -1;
            }

            // NOTE: very wicked, but the higher the # the lower the priority. 
            // this is to allow future easy and fast adding of extra rights compare types
            switch (CamRightAppliesTo)
            {
                case CameraRightsApply.All:
                    if (CameraRightsApply.All != other.CamRightAppliesTo)
                        return -1;
                    return 0;
                case CameraRightsApply.None:
                    if (CameraRightsApply.None != other.CamRightAppliesTo)
                        return 1;
                    return 0;
                case CameraRightsApply.List:
                    if (CameraRightsApply.All == other.CamRightAppliesTo)
                        return 1;
                    if (CameraRightsApply.None == other.CamRightAppliesTo)
                        return -1;
                    return 0;
                default:
                    return 1;
            }
        }
    }
}
