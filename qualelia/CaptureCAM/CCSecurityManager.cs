/*
 * Holds the configured users and groups of the application in four lists, split by local or domain
 * scope and by user or group kind, and guards all of them with one lock. Instances come from an
 * XML "users" document through LoadFromXml, which parses every "user" element, routes each one
 * through the same add path used at runtime, and then links local groups to their member users. At
 * runtime, callers add, remove, look up and clean entries, resolve domain logins against domain
 * users and SID-mapped domain groups, and query Active Directory for group membership. SaveToXml
 * writes the lists back in the same element format, and CompareTo and GetChangedUsers compare two
 * instances list by list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

using qualelia.CaptureCAM.Utility;
using qualelia.CaptureCAM.Utility.AD;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// IComparable is used only as an equality test: CompareTo yields 0 when all four lists match
    /// and -1 otherwise, so it gives no sort order.
    /// </summary>
    public class CCSecurityManager : IComparable<CCSecurityManager>
    {
        /// <summary>
        /// Written as the "version" attribute of the root element on save, and used as the fallback
        /// when a loaded document has no such attribute.
        /// </summary>
        public const int Version = 2;

        /// <summary>
        /// Guards all four lists; every public member that reads or changes a list takes it, except
        /// the single-user ApplyRight overloads and CloneGroups.
        /// </summary>
        private object oLock = new object();

        private List<CCUser> localUsers;
        /// <summary>
        /// Returns a new list holding the same CCUser objects, so callers can enumerate it while
        /// other threads change the manager; a list that was never created comes back as null
        /// rather than empty.
        /// </summary>
        public List<CCUser> LocalUsers { get { lock (oLock) { return localUsers != null ? new List<CCUser>(localUsers) : localUsers; } } }  

        private List<CCUser> localUserGroups;
        public List<CCUser> LocalGroups { get { lock (oLock) { return localUserGroups != null ? new List<CCUser>(localUserGroups) : localUserGroups; } } }  

        private List<CCUser> domainUsers;
        public List<CCUser> DomainUsers { get { lock (oLock) { return domainUsers != null ? new List<CCUser>(domainUsers) : domainUsers; } } } 

        private List<CCUser> domainUserGroups;
        public List<CCUser> DomainGroups { get { lock (oLock) { return domainUserGroups != null ? new List<CCUser>(domainUserGroups) : domainUserGroups; } } } 

        /// <summary>
        /// Missing lists count as zero, so a fresh manager reports 0.
        /// </summary>
        public int Count { get { lock (oLock) { return (localUsers != null ? localUsers.Count : 0) + (localUserGroups != null ? localUserGroups.Count : 0) + (domainUsers != null ? domainUsers.Count : 0) + (domainUserGroups != null ? domainUserGroups.Count : 0); } } }

        /// <summary>
        /// Unlike the per-category properties this never returns null; entries come in the order
        /// local users, local groups, domain users, domain groups.
        /// </summary>
        public List<CCUser> AllUsers 
        { 
            get 
            { 
                lock (oLock) 
                {
                    List<CCUser> result = new List<CCUser>();
                    if (localUsers != null)
                        result.AddRange(localUsers);
                    if (localUserGroups != null)
                        result.AddRange(localUserGroups);
                    if (domainUsers != null)
                        result.AddRange(domainUsers);
                    if (domainUserGroups != null)
                        result.AddRange(domainUserGroups);
                    return result;
                } 
            } 
        }

        /// <summary>
        /// Returns null for a null or empty string and for any parse or load error, which is logged
        /// silently; a well-formed document without a "users" root still yields an empty manager,
        /// not null.
        /// </summary>
        public static CCSecurityManager LoadFromXml(string config)
        {
            if (String.IsNullOrEmpty(config))
                return null;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(config);
                return LoadFromXml(doc);
            }
            catch (Exception ex)
            {
                Logging.HandleSilent(ex, "CCSecurityManager LoadFromXml (string)");
                return null;
            }
        }

        public static CCSecurityManager LoadFromXml(XmlDocument doc)
        {
            try
            {
                return new CCSecurityManager(doc);
            }
            catch (Exception ex)
            {
                Logging.HandleSilent(ex, "CCSecurityManager LoadFromXml (XmlDocument)");
                return null;
            }
        }

        /// <summary>
        /// Every access returns the same instance created at type load, so any change made through
        /// it is seen by every caller of Empty.
        /// </summary>
        public static CCSecurityManager Empty
        {
            get { return empty; }
        }

        private static CCSecurityManager empty = new CCSecurityManager();
 
        #region Constructors

        private CCSecurityManager()
        {
            //default = empty
        }

        /// <summary>
        /// Each child named "user" becomes a CCUser built with the document's version (default 2)
        /// and is filed by Add, so duplicates rejected by Add are dropped silently.
        /// </summary>
        private CCSecurityManager(XmlDocument doc)
        {
            XmlElement rootnode = doc["users"];
            if (rootnode == null)
                return;

            int version = XmlHelper.LoadAttributeInt(rootnode, "version", CCSecurityManager.Version);
            foreach (XmlElement child in rootnode.ChildNodes)
            {
                if (child.Name != "user")
                    continue;
                CCUser usr = new CCUser(version, child);

                Add(usr);
            }
            //assign group membership of local users
            List<CCUser> list = new List<CCUser>();
            // Only local groups get members here: each local group receives every local or domain
            // user whose IsMemberOf matches the group name; domain groups are filled later by
            // InitAdMembership.
            if (localUsers != null)
                list.AddRange(localUsers);
            if (domainUsers != null)
                list.AddRange(domainUsers);
            if (localUserGroups != null && list.Count > 0)
            {
                foreach (CCUser group in localUserGroups)
                {
                    List<CCUser> localmembers = (from CCUser usr in list where usr.IsMemberOf(@group.Name) select usr).ToList();
                    group.AssignUsers(localmembers);
                }
            }
        }


        #endregion

        #region Active Directory

        public bool InitAdMembership(out Dictionary<CCUser, List<CCUser>> registeredGroups)
        {
            return InitAdMembership(null, out registeredGroups);
        }

        /// <summary>
        /// Checks every user in newUsers, or in domainUsers when newUsers is null, against the
        /// domain groups and returns true only when at least one lookup succeeded; both the result
        /// and the out dictionary are keyed by user.
        /// </summary>
        public bool InitAdMembership(List<CCUser> newUsers, out Dictionary<CCUser, List<CCUser>> registeredGroups)
        {
            lock (oLock)
            {
                List<CCUser> users = newUsers != null ? newUsers : domainUsers;
                // Without any domain groups there is nothing to match, so the call reports false
                // even when users exist.
                if (users == null || domainUserGroups == null)
                {
                    registeredGroups = null;
                    return false;
                }
                Dictionary<CCUser, List<CCUser>> result = null;
                foreach (CCUser user in users)
                {
                    if (user != null)
                    {
                        // Existing group links are dropped before the lookup, so a user whose
                        // lookup fails or throws ends up with no group memberships.
                        user.RemoveUserFromGroups(true);
                        String domain = user.Domain;
                        String username = user.UserPrincipalName;
                        if (!String.IsNullOrEmpty(domain) && !String.IsNullOrEmpty(username))
                        {
                            try
                            {
                                Dictionary<int, System.Security.Principal.SecurityIdentifier> registeredADGroups = null;
                                System.Security.Principal.SecurityIdentifier userSID = null;

                                //convert CCUser to ADGroup
                                List<ADHelper.ADGroup> inputGroups = (from grp in domainUserGroups select new ADHelper.ADGroup(grp.Name, grp.Domain, grp.SID)).ToList();
                                if (ADHelper.TryGetGroupMembership(domain, username, null, inputGroups, out registeredADGroups, out userSID))
                                {
                                    if (result == null)
                                        result = new Dictionary<CCUser, List<CCUser>>();
                                    List<CCUser> data = null;

                                    // Guards against the same user object appearing twice in the
                                    // input list; its groups are then appended to the one entry.
                                    if (!result.TryGetValue(user, out data))
                                    {
                                        data = new List<CCUser>();
                                        result.Add(user, data);
                                    }
                                    foreach (int index in registeredADGroups.Keys)
                                    {
                                        CCUser group = domainUserGroups[index];
                                        data.Add(group);
                                        user.RegisterMemberShip(group);
                                    }
                                }
                            }
                            catch (AdException adex)
                            {
                                // The joined domain is added to the log text except when the error
                                // is DomainNotFound; either way the loop continues with the next
                                // user.
                                String adexMsg = adex.ErrorCode != AdHelperErrors.DomainNotFound ? String.Format("error code: {0}, joined domain: {1}", (int)adex.ErrorCode, adex.JoinedDomain) : String.Format("error code: {0}", (int)adex.ErrorCode);
                                String innerMsg = adex.InnerException != null ? ": " + adex.InnerException.Message : String.Empty;

                                qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Exception, "AdException (" + adexMsg + ") in checking groups for domain user <<" + user.Name + ">>" + innerMsg);
                            }
                            catch (Exception ex)
                            {
                                Logging.HandleSilent(ex, "Exception in checking groups for domain user <<{0}>>", user.Name);
                            }
                        }
                    }
                }
                registeredGroups = result;
                return registeredGroups != null;
            }
        }
        #endregion

        #region Save / Write Xml

        public bool HasSaveableUsers
        {
            get
            {
                lock (oLock)
                {
                    // Mirrors the filter of SaveToXml with bIncludeAdmin false: true when at least
                    // one non-admin entry would be written, e.g. a local user without domain, any
                    // group, or a domain user that is mapped.
                    return (localUsers != null && localUsers.Any(u => !u.IsAdmin && (String.IsNullOrEmpty(u.Domain) || u.UserKind != UserType.User || u.IsMapped)))
                    || (localUserGroups != null && localUserGroups.Any(u => !u.IsAdmin && (String.IsNullOrEmpty(u.Domain) || u.UserKind != UserType.User || u.IsMapped)))
                    || (domainUsers != null && domainUsers.Any(u => !u.IsAdmin && (String.IsNullOrEmpty(u.Domain) || u.UserKind != UserType.User || u.IsMapped)))
                    || (domainUserGroups != null && domainUserGroups.Any(u => !u.IsAdmin && (String.IsNullOrEmpty(u.Domain) || u.UserKind != UserType.User || u.IsMapped)));
                }
            }
        }

        /// <summary>
        /// Produces the same format the XML constructor reads; with bIncludeAdmin false the admin
        /// entries are left out.
        /// </summary>
        public String SaveToXml(bool bIncludeAdmin)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement rootnode = doc.CreateElement("users");
            XmlHelper.AddAttribute(rootnode, "version", Version);
            doc.AppendChild(rootnode);

            lock (oLock)
            {
                // Merging in fixed order keeps the output order stable: local users, local groups,
                // domain users, domain groups.
                List<CCUser> users = new List<CCUser>();
                AddUsers(users, localUsers);
                AddUsers(users, localUserGroups);
                AddUsers(users, domainUsers);
                AddUsers(users, domainUserGroups);

                foreach (CCUser usr in users)
                {
                    if (!bIncludeAdmin && usr.IsAdmin)
                        continue;
                    //skip ad user with user kind = user, unless it has a manual Adgroup mapping then it should be exported as a mapped User
                    if (String.IsNullOrEmpty(usr.Domain) || usr.UserKind != UserType.User || usr.IsMapped)
                        rootnode.AppendChild(usr.CreateXmlElement(doc));
                }
            }
            
            return doc.OuterXml;
        }

        /// <summary>
        /// Lets SaveToXml merge categories without null checks at each call.
        /// </summary>
        private void AddUsers(List<CCUser> lst, List<CCUser> source)
        {
            if (source == null)
                return;
            lst.AddRange(source);
        }

        #endregion

        #region CompareTo
        public int CompareTo(CCSecurityManager other)
        {
            // A non-null instance sorts after null.
            if (other == null)
                return 1;
            lock (oLock)
            {
                // Any mismatch in any category returns -1 regardless of which side differs.
                if (!CompareList(localUsers, other.localUsers))
                    return -1;
                if (!CompareList(localUserGroups, other.localUserGroups))
                    return -1;
                if (!CompareList(domainUsers, other.domainUsers))
                    return -1;
                if (!CompareList(domainUserGroups, other.domainUserGroups))
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Null and null match, but null and an empty list do not; entries are compared by
        /// position, so the same users in a different order count as different.
        /// </summary>
        private bool CompareList(List<CCUser> lst, List<CCUser> comparand)
        {
            if (lst == null && comparand == null)
                return true;
            if (lst == null || comparand == null)
                return false;
            if (lst.Count != comparand.Count)
                return false;
            for (int i = 0; i < lst.Count; i++)
            {
                CCUser self = lst[i];
                if (comparand[i].Differs(self))
                    return false;
            }
            return true;
        }
        #endregion

        #region Add / Edit / Remove

        /// <summary>
        /// Works on copies of each list because removal changes the lists being walked; admins are
        /// excluded only for local users, so the admin account survives a Clear.
        /// </summary>
        public void Clear()
        {
            lock (oLock)
            {
                Remove(localUsers != null ? localUsers.ToList() : null, true);
                Remove(domainUsers != null ? domainUsers.ToList() : null, false);
                Remove(localUserGroups != null ? localUserGroups.ToList() : null, false);
                Remove(domainUserGroups != null ? domainUserGroups.ToList() : null, false);
            }
        }

        /// <summary>
        /// Takes the lock once for the whole batch and returns false if any entry was rejected as a
        /// duplicate, while still adding the others.
        /// </summary>
        public bool Add(List<CCUser> users)
        {
            // A null list counts as success, unlike a null single user which returns false.
            if (users == null)
                return true;
            bool result = true;
            lock (oLock)
            {
                foreach (CCUser user in users)
                    result &= AddOrRemoveUser(user, true, true);
            }
            return result;
        }


        public bool Add(CCUser user)
        {
            if (user == null)
                return false;
            return AddOrRemoveUser(user, true, false);
        }
        /// <summary>
        /// Null entries are skipped; with bExcludeAdmin true, admin entries stay in place.
        /// </summary>
        public void Remove(List<CCUser> users, bool bExcludeAdmin = false)
        {
            if (users == null)
                return;
            lock (oLock)
            {
                foreach (CCUser user in users)
                {
                    if (user == null || (bExcludeAdmin && user.IsAdmin))
                        continue;
                    AddOrRemoveUser(user, false, true);
                }
            }
        }
        public void Remove(CCUser user)
        {
            if (user == null)
                return;

            AddOrRemoveUser(user, false, false);
        }

        /// <summary>
        /// bWithLock true means the caller already holds oLock, so no lock is taken here;
        /// single-user Add and Remove pass false and get the lock taken for them.
        /// </summary>
        private bool AddOrRemoveUser(CCUser user, bool bAdd, bool bWithLock)
        {
            Action<List<CCUser>, CCUser> userAction = null;
            if (bAdd)
            {
                userAction = (List<CCUser> lst, CCUser usr) =>
                {
                    lst.Add(usr);
                };
            }
            else
            {
                userAction = (List<CCUser> lst, CCUser usr) =>
                {
                    lst.Remove(usr);
                };

            }
            if (!bWithLock)
            {
                lock (oLock)
                {
                    return AddOrRemoveUser(user, bAdd, userAction);
                }
            }
            else
                return AddOrRemoveUser(user, bAdd, userAction);
        }

        /// <summary>
        /// Routes the entry to one of the four lists by SecurityScope and UserKind; any scope other
        /// than Local is treated as domain.
        /// </summary>
        private bool AddOrRemoveUser(CCUser user, bool bAdd, Action<List<CCUser>, CCUser> userAction)
        {
            bool bLocal = user.SecurityScope == Scope.Local;
            bool bUser = user.UserKind == UserType.User;

            if (bLocal)
            {
                bool result = false;
                if (bUser)
                {
                    result = AddOrRemoveUser(ref localUsers, user, userAction, bAdd);
                    // Removing a local user also unlinks it from its groups, and removing a local
                    // group unlinks its members; domain entries get no such follow-up on removal.
                    if (!bAdd)
                    {
                        user.RemoveUserFromGroups(false);
                    }
                }
                else
                {
                    result = AddOrRemoveUser(ref localUserGroups, user, userAction, bAdd);
                    if (!bAdd)
                    {
                        user.ClearAllUsers();
                    }
                }
                return result;
            }
            else
            {
                if (bUser)
                {
                    return AddOrRemoveUser(ref domainUsers, user, userAction, bAdd);
                }
                else
                {
                    return AddOrRemoveUser(ref domainUserGroups, user, userAction, bAdd);
                }
            }
        }

        /// <summary>
        /// bAdd is passed as bCheckDuplicate, so only additions are checked: an entry for which
        /// DiffersSlim reports no difference from an existing one is rejected with false. Removals
        /// always return true.
        /// </summary>
        private bool AddOrRemoveUser(ref List<CCUser> lst, CCUser user, Action<List<CCUser>, CCUser> userAction, bool bCheckDuplicate)
        {
            // Creates the list on first use, also for a removal, so removing from an unset
            // category leaves an empty list instead of null, which CompareList then treats as
            // different from null.
            if (lst == null)
                lst = new List<CCUser>();
            if (bCheckDuplicate && lst.Any(usr => !usr.DiffersSlim(user)))
            { 
                //already exists
                return false;
            }
            if (userAction != null)
                userAction(lst, user);
            return true;
        }

        public void RemoveAdmin()
        {
            lock (oLock)
            {
                if (localUsers == null)
                    return;
                // Removes every admin entry, not just the first, and only from the local users.
                localUsers.RemoveAll(usr => { return usr.IsAdmin; });
            }
        }

        /// <summary>
        /// Inserts a new admin named "admin" at the front of the local users without checking for
        /// an existing one; callers that want a single admin call RemoveAdmin first.
        /// </summary>
        public CCUser CreateAdminUser(string pwd)
        {
            lock (oLock)
            {
                if (localUsers == null)
                    localUsers = new List<CCUser>();

                CCUser result;
                localUsers.Insert(0, result = new CCUser("admin", pwd, true));
                return result;
            }
        }

        #endregion

        #region Find

        public CCUser GetAdmin()
        {
            lock (oLock)
            {
                if (localUsers == null)
                    return null;
                // Returns the first admin found, which is the one CreateAdminUser placed at index
                // 0 if it was used.
                return localUsers.FirstOrDefault(usr => { return usr.IsAdmin; });
            }
        }

        public CCUser GetLocalUser(string name)
        {
            lock (oLock)
            {
                if (localUsers == null)
                    return null;
                // Name match is case-insensitive; the first match wins.
                return localUsers.FirstOrDefault(usr => { return String.Compare(usr.name, name, StringComparison.OrdinalIgnoreCase) == 0; });
            }
        }
        public CCUser GetLocalUser(string name, string pwd)
        {
            lock (oLock)
            {
                if (localUsers == null)
                    return null;
                // Password must equal pwd exactly, case-sensitive, while the name match stays
                // case-insensitive.
                return localUsers.FirstOrDefault(usr => { return String.Compare(usr.name, name, StringComparison.OrdinalIgnoreCase) == 0 && usr.Password == pwd; });
            }
        }

        /// <summary>
        /// returns null if not found!!
        /// </summary>
        public CCUser GetAdUser(LoginData logindata)
        {
            // Local logins never resolve here.
            if (logindata == null || !logindata.IsDomainAccount)
                return null;
            lock (oLock)
            {
                CCUser result = null;
                //try to find direct user (always higher priority)
                if (domainUsers != null)
                {
                    foreach (CCUser usr in domainUsers)
                    {
                        // A domain user matches when either its name or its user principal name
                        // equals the login's domain user name, ignoring case, and its domain
                        // equals the login's domain.
                        if ((String.Compare(usr.name, logindata.DomainUserName, StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(usr.UserPrincipalName, logindata.DomainUserName, StringComparison.OrdinalIgnoreCase) == 0)&& String.Compare(usr.Domain, logindata.Domain, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            result = usr;
                            break;
                        }
                    }
                }
                //try to find "user like groups"
                if (logindata.MappedAdGroupSids != null && domainUserGroups != null)
                {
                    foreach (byte[] sidbytes in logindata.MappedAdGroupSids)
                    {
                        if (sidbytes == null || sidbytes.Length == 0)
                            continue;
                        System.Security.Principal.SecurityIdentifier curGroup = new System.Security.Principal.SecurityIdentifier(sidbytes, 0);
                        CCUser userGroup;
                        if ((userGroup = domainUserGroups.Find(usrgrp => usrgrp.SID != null && usrgrp.SID.Value == curGroup.Value)) != null)
                        {
                            // With no direct user, a temporary domain object is built from the
                            // login data on the first matched group, and later matches are
                            // registered on that same object, so it is not added to any list.
                            if (result == null)
                            {
                                //create user here and give it a dummy CCUser mapping to the "real user like group" of the userlist, this way you won't need to store a user for non-mapped users in the xml
                                System.Security.Principal.SecurityIdentifier usersid = null;
                                if (logindata.UserSID != null && logindata.UserSID.Length != 0)
                                {
                                    try
                                    {
                                        usersid = new System.Security.Principal.SecurityIdentifier(logindata.UserSID, 0);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A SID that cannot be parsed is logged and the user
                                        // object is created without one.
                                        Logging.HandleSilent(ex, "CCUserManagement GetAdUser, could not parse SID for user from byte array");
                                    }
                                }
                                result = CCUser.CreateDomainObject(logindata.Domain, logindata.UserName, logindata.DomainUserName, false, usersid, true);
                            }
                            result.RegisterMemberShip(userGroup);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Each out list is a new list of the same objects, or null when that category was never
        /// created.
        /// </summary>
        public void GetUsers(out List<CCUser> locals, out List<CCUser> localgroups, out List<CCUser> domains, out List<CCUser> domaingroups)
        {
            lock (oLock)
            {
                locals = localUsers != null ? new List<CCUser>(localUsers) : localUsers;
                localgroups = localUserGroups != null ? new List<CCUser>(localUserGroups) : localUserGroups;
                domains = domainUsers != null ? new List<CCUser>(domainUsers) : domainUsers;
                domaingroups = domainUserGroups != null ? new List<CCUser>(domainUserGroups) : domainUserGroups;
            }
        }
        /// <summary>
        /// Names come in category order; a null newConfig reports every current entry.
        /// </summary>
        public List<string> GetChangedUsers(CCSecurityManager newConfig)
        {
            lock (oLock)
            {
                List<string> result = new List<string>();
                GetChangedUsers(localUsers, newConfig != null ? newConfig.localUsers : null, ref result);
                GetChangedUsers(localUserGroups, newConfig != null ? newConfig.localUserGroups : null, ref result);
                GetChangedUsers(domainUsers, newConfig != null ? newConfig.domainUsers : null, ref result);
                GetChangedUsers(domainUserGroups, newConfig != null ? newConfig.domainUserGroups : null, ref result);
                return result;
            }
        }

        /// <summary>
        /// Lists current entries that are missing from newUsers by case-insensitive Name or that
        /// Differs reports as changed; entries present only in newUsers are not reported.
        /// </summary>
        private void GetChangedUsers(List<CCUser> currUsers, List<CCUser> newUsers, ref List<string> result)
        {
            if (currUsers == null)
                return;
            if (result == null)
                result = new List<string>();
            if (newUsers == null)
            {
                result.AddRange(currUsers.Select(usr => { return usr.Name; }).ToList());
                return;
            }
            foreach (CCUser currUser in currUsers)
            {
                CCUser newUser = newUsers.FirstOrDefault(usr => { return String.Compare(usr.Name, currUser.Name, StringComparison.OrdinalIgnoreCase) == 0; });
                if (newUser == null)
                    result.Add(currUser.Name);
                else if (currUser.Differs(newUser))
                    result.Add(currUser.Name);
            }
        }

        /// <summary>
        /// True selects group names, false user names; null when the chosen list was never created.
        /// </summary>
        public List<String> GetLocalUserNames(Boolean bIsUsergroup)
        {
            lock (oLock)
            {
                return bIsUsergroup ? (localUserGroups != null ? localUserGroups.Select(usr => { return usr.Name; }).ToList() : null) : (localUsers != null ? localUsers.Select(usr => { return usr.Name; }).ToList() : null);
            }
        }
        #endregion

        #region Apply to Rights

        /// <summary>
        /// The list overloads take the lock and return quietly for a null list; the single-user
        /// overloads below do not lock.
        /// </summary>
        public void ApplyRight(List<CCUser> users, uint rightId, CCUserCamerasRights.CameraRightsApply applyToKind)
        {
            lock (oLock)
            {
                if (users == null)
                    return;
                foreach (CCUser user in users)
                {
                    ApplyRight(user, rightId, applyToKind);
                }
            }
        }

        public void ApplyRight(List<CCUser> users, uint rightId, List<String> allowedCams)
        {
            lock (oLock)
            {
                if (users == null)
                    return;
                foreach (CCUser user in users)
                {
                    ApplyRight(user, rightId, allowedCams);
                }
            }
        }

        public void ApplyRight(CCUser user, uint rightId, CCUserCamerasRights.CameraRightsApply applyToKind)
        {
            if (user == null)
                return;
            // Sets the camera scope on every right with that id that the user holds.
            user.GetRights(rightId).ForEach(right => { right.CamRightAppliesTo = applyToKind; });
        }

        public void ApplyRight(CCUser user, uint rightId, List<String> allowedCams)
        {
            if (user == null)
                return;
            // Forces the scope to an explicit camera list; the same allowedCams list object is
            // assigned to every matched right, while a null argument gives each right its own new
            // empty list.
            user.GetRights(rightId).ForEach(right => 
            { 
                right.CamRightAppliesTo = CCUserCamerasRights.CameraRightsApply.List;
                right.AllowedCamerasList = allowedCams != null ? allowedCams : new List<string>(); 
            });
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies the group memberships, members and rights of one entry to another; with
        /// bMoveUsers true, from is first removed from its groups, so e.g. a source in groups A and
        /// B leaves A and B containing only the target instead of both.
        /// </summary>
        public void CloneGroups(CCUser from, CCUser to, bool bMoveUsers)
        {
            if (from == null || to == null)
                return;
            List<CCUser> userGroups = null;
            List<CCUser> members = null;
            List<String> rights = null;
            from.GetMemberLists(out userGroups, out members, out rights);
            if (bMoveUsers)
            {
                if (userGroups != null)
                    userGroups.ForEach(group => group.RemoveUsers(new List<CCUser>() { from }));
            }
            // Runs after the optional removal so the target gets the same group list the source
            // had before it was unlinked.
            to.SetMemberLists(userGroups, members, rights);
            if (userGroups != null)
                userGroups.ForEach(group => group.AssignUsers(new List<CCUser>() { to }));
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Passes the current camera ids to every entry of all four lists, groups before users;
        /// null lists are skipped.
        /// </summary>
        public void Clean(List<String> currentCamIDs)
        {
            lock (oLock)
            {
                //apply to user cleanup
                if (localUserGroups != null)
                {
                    foreach (CCUser group in localUserGroups)
                    {
                        group.CleanRights(currentCamIDs);
                    }
                }
                if (domainUserGroups != null)
                {
                    foreach (CCUser group in domainUserGroups)
                    {
                        group.CleanRights(currentCamIDs);
                    }
                }
                if (localUsers != null)
                {
                    foreach (CCUser user in localUsers)
                    {
                        user.CleanRights(currentCamIDs);
                    }
                }
                if (domainUsers != null)
                {
                    foreach (CCUser user in domainUsers)
                    {
                        user.CleanRights(currentCamIDs);
                    }
                }
            }
        }

        #endregion
    }
}
