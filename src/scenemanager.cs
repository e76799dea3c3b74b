/*
 * Central controller for a dialogue. It owns a tree of DialogueScene shapes under a root scene,
 * one active scene, a named texture table, static shapes shared across scenes, scene settings, and
 * a registry of prototype objects used to build objects from XML. Next, Previous and Load detach
 * the static shapes from the old active scene and attach them to the new one. Changing ActiveScene
 * disables the scenes matching the active scene's type and moves the devices from the old scene to
 * the new one. Save writes a "dialogue" document holding version, application, the scene tree and
 * the settings. Load reads that layout back and restores the previous tree if anything throws.
 */
using DialogueEngine.Interfaces;
using DialogueEngine.Objects;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using DialogueEngine.Lib;
using DialogueEngine.View;
using System.IO;

namespace DialogueEngine
{
    public class SceneManager
    {
        /// <summary>
        /// A container whose direct children First and Last return. Load replaces it with the scene
        /// read from the file.
        /// </summary>
        private DialogueScene rootScene;
        private DialogueScene activescene;
        private SceneSettings scenesettings;
        public SceneSettings Settings
        {
            get { return scenesettings; }
            set { scenesettings = value; }
        }
        private Dimension mydimension;
        public Dimension Dimension
        {
            get { return mydimension; }
            set { mydimension = value; }
        }

        /// <summary>
        /// Updates the existing Dimension in place when there is one, so holders of that reference
        /// see the new size.
        /// </summary>
        public virtual void SetDimension(float w, float h)
        {
            if (mydimension == null)
                mydimension = new Dimension(w, h);
            else
            {
                mydimension.Width = w;
                mydimension.Height = h;
            }
        }


        /// <summary>
        /// Shapes that AddStatics and UnLinkStatics attach to and detach from the active scene as
        /// it changes.
        /// </summary>
        private ArrayList applicationstatics;
        public void RegisterStaticElement(Shape s)
        {
            applicationstatics.Add(s);
        }


        private Hashtable textures;
        public void AddTexture(RenderTexture texture, string name)
        {
            // Sets the texture's Name first, so the table key and the texture's own name agree.
            texture.Name = name;
            // Replacing a name disposes the old texture first.
            if (textures[name] != null)
            {
                // DeleteTexture removes the key, so this indexer assignment inserts the new
                // texture afresh.
                DeleteTexture(name);
                textures[name] = texture;
            }
            else
            {
                textures.Add(name, texture);
            }
        }

        /// <summary>
        /// Disposes the texture and removes its entry from the table.
        /// </summary>
        public void DeleteTexture(string name)
        {
            RenderTexture texture = (RenderTexture)textures[name];
            if (texture != null)
            {
                texture.Dispose();
                textures.Remove(name);
            }
        }

        public RenderTexture GetTexture(string name)
        {
            // Returns null for an unknown name.
            return (RenderTexture)textures[name];
        }

        private View.Renderer myRenderer;
        public View.Renderer Renderer
        {
            get { return myRenderer; }
            set { myRenderer = value; }
        }

        private string filename;
        public string FileName
        {
            get
            {
                // Computed on first read as Year_Month_Day_Hour_Minute.xml, without zero padding,
                // and then kept, so later reads return the same name.
                if (filename == null)
                    filename = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + ".xml";

                return filename;
            }
            set { filename = value; }
        }

        private string filepath;
        public string FilePath
        {
            get
            {
                if (filepath == null)
                    filepath = "";
                return filepath;
            }
            set { filepath = value; }
        }

        public string FullFileName
        {
            get
            {
                // An empty path gives the bare file name; otherwise the path and name are joined
                // with a backslash.
                if (FilePath == "")
                    return FileName;
                else
                    return FilePath + "\\" + FileName;
            }

            set
            {
                // Splits the value with Path. For a bare name, GetDirectoryName returns "", so
                // FullFileName later returns only the name.
                FileName = Path.GetFileName(value);
                FilePath = Path.GetDirectoryName(value);
            }
        }


        private Region myInvalidateArea;
        public Region InvalidateArea
        {
            get { return myInvalidateArea; }
        }

        public void Validate()
        {
            myInvalidateArea = new Region(new System.Drawing.Rectangle(0, 0, 1, 1));
        }


        public void RegisterObject(IPersistable s)
        {
            // Keyed by DialogueObjectType. Hashtable.Add throws ArgumentException if the same type
            // name is registered twice.
            registeredobjects.Add(s.DialogueObjectType, s);
        }

        public IPersistable GetObject(string dialogueobjecttype)
        {
            // Registered instances act as prototypes: each call returns a new object from Create,
            // wired to this manager. An unknown type name gives null.
            IPersistable retobj = (IPersistable)registeredobjects[dialogueobjecttype];
            if (retobj == null)
            {
                return null;
            }
            else
            {
                IPersistable create = retobj.Create();
                create.SceneManager = this;
                return create;
            }
        }

        public DialogueScene[] getAllScenes()
        {
            return Array.ConvertAll(rootScene.GetChildrenRecursive(rootScene.GetType()), s => (DialogueScene)s);
        }

        protected void Init()
        {
            // Saves default to the application's start-up folder until FullFileName or FilePath is
            // set.
            FilePath = System.Windows.Forms.Application.StartupPath;
            rootScene = new DialogueScene();

            activescene = null;
        }

        private string version;
        private string application;

        private Hashtable registeredobjects;

        public SceneManager()
        {
            // The registry must exist before the RegisterObject calls below, which add to it.
            registeredobjects = new Hashtable();
            RegisterObject(new Shape());
            RegisterObject(new Group());
            RegisterObject(new BasicVote());
            RegisterObject(new Position());
            RegisterObject(new Dimension());
            RegisterObject(new DialogueScene());
            RegisterObject(new SceneSettings());
            RegisterObject(new Connector());

            applicationstatics = new ArrayList();
            textures = new Hashtable();
            myInvalidateArea = new Region();
            Version = "1.0";
            Application = "DialogueEngine";

            // Settings are created before Init, which then sets the path and a new root scene.
            scenesettings = new SceneSettings();
            Init();
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        public DialogueScene RootScene
        {
            get { return rootScene; }
            set { rootScene = value; }
        }

        private void DisableAllScenes()
        {
            // Called only from the ActiveScene setter when an active scene exists, so ActiveScene
            // is not null here.
            Shape[] children = rootScene.GetChildrenRecursive(ActiveScene.GetType());
            foreach (Shape d in children)
            {
                DialogueScene ds = (DialogueScene)d;
                ds.Enabled = false;
            }
        }



        /// <summary>
        /// Adds a new scene beside the active scene, or at the highest level when there is none
        /// </summary>
        /// <param name="newscene"></param>
        /// <param name="makeactive"></param>
        /// <returns></returns>
        public virtual DialogueScene AddScene(DialogueScene newscene, bool makeactive)
        {
            DialogueScene owner;

            if (ActiveScene == null)
                owner = rootScene;
            else
                owner = (DialogueScene)ActiveScene.Parent;

            owner.AddChild(newscene);

            if (makeactive)
                ActiveScene = newscene;

            return newscene;
        }

        public virtual DialogueScene AddChildScene(DialogueScene newscene, bool makeactive)
        {
            // With no active scene, the root becomes active by assigning the field directly, which
            // skips the setter's device transfer.
            if (ActiveScene == null)
                activescene = rootScene;

            activescene.AddChild(newscene);

            if (makeactive)
                ActiveScene = newscene;

            return newscene;
        }

        public DialogueScene ActiveScene
        {
            get
            {
                return activescene;
            }

            set
            {
                // Reassigning the same scene returns early, so its devices are not cleared and
                // re-added.
                if (activescene == value)
                    return;

                if (activescene != null)
                {
                    //Set this to be the active state machine.
                    DisableAllScenes();
                    // Devices are captured before ClearDevices and then handed to the new scene.
                    // The new value must not be null here, or AddDevices throws.
                    DialogueDevice[] d = activescene.getDevices();

                    activescene.ClearDevices();

                    activescene = value;
                    activescene.AddDevices(d);
                    activescene.Enabled = true;
                }
                else
                {
                    // The first assignment only stores the scene: no devices move and Enabled is
                    // left unchanged.
                    activescene = value;
                }
            }
        }


        /// <summary>
        /// Change back to a previous state. The previous state is determined by the current state. 
        /// </summary>
        public virtual DialogueScene Previous()
        {
            // Needs an active scene: temp.NextNode below throws NullReferenceException when
            // ActiveScene is null.
            UnLinkStatics(ActiveScene);
            Shape temp = ActiveScene;
            // Follows NextNode links past non-scene shapes and stops at the shape whose NextNode
            // is a scene. If no scene is found, the active scene stays the same and the statics go
            // back onto it.
            while (temp.NextNode != null)
            {
                if (temp.NextNode is DialogueScene)
                    break;

                temp = temp.NextNode;
            }

            if (temp.NextNode != null)
            {
                // IsActive is cleared on the old scene and set on the new one around the switch.
                ActiveScene.IsActive = false; //make sure everything on the old stack no longer has focus
                ActiveScene = (DialogueScene)temp.NextNode;
                ActiveScene.IsActive = true;
            }

            AddStatics(ActiveScene);
            return ActiveScene;
        }

        // Exact opposite to the previous state.
        public virtual DialogueScene Next()
        {
            UnLinkStatics(ActiveScene);

            Shape temp = ActiveScene;

            // Mirrors Previous but follows PreviousNode links.
            while (temp.PreviousNode != null)
            {
                if (temp.PreviousNode is DialogueScene)
                    break;

                temp = temp.PreviousNode;
            }

            if (temp.PreviousNode != null)
            {
                ActiveScene.IsActive = false;  //make sure everything on the old stack no longer has focus
                ActiveScene = (DialogueScene)temp.PreviousNode;
                ActiveScene.IsActive = true;
                
            }
            AddStatics(ActiveScene);

            return ActiveScene;
        }

        // Have a select first element and a select last element. Useful for resetting the devices. 
        public virtual DialogueScene First()
        {
            // Only returns the root's first child; ActiveScene is left as it is.
            return  (DialogueScene)rootScene.GetFirstChildNode();
            
        }

        public virtual DialogueScene Last()
        {
            return (DialogueScene)rootScene.GetLastChildNode();
            
        }

        public void UnLinkStatics(Shape target)
        {
            if (target != null)
            {
                foreach (Shape s in applicationstatics)
                {
                    // Each static is removed from the target scene but stays in applicationstatics
                    // for the next AddStatics.
                    target.RemoveChild(s);
                }
            }
        }

        public void AddStatics(Shape targetshape)
        {
            // Has no null check, unlike UnLinkStatics, so targetshape must not be null.
            foreach (Shape s in applicationstatics)
            {
                targetshape.AddChild(s);
            }
        }

        public void ClearStatics()
        {
            // Detaches the statics from the active scene before forgetting them, so none stay
            // attached.
            UnLinkStatics(ActiveScene);
            applicationstatics.Clear();
        }

        public Shape GetShapeById(string sId)
        {
            return rootScene.GetShapeById(sId);
        }


        public Shape GetShapeById(System.Guid id)
        {
            return rootScene.GetShapeById(id);
        }



        /// <summary>
        /// Loads up the dialogue from the given xml file.
        /// </summary>
        public virtual void Load(string filename)
        {            
            
            UnLinkStatics(ActiveScene);
            // Kept for the rollback in the catch block.
            DialogueScene oldroot = rootScene, oldactive = ActiveScene;
            SceneSettings oldsettings = scenesettings;

            XmlDocument doc;
            doc = new XmlDocument();
            try
            {
                doc.Load(filename);
                // Set once the file parses. The rollback below does not change it back.
                FullFileName = filename;

                // Expects the layout ToXml writes: the XML declaration at index 0 and the
                // "dialogue" root at index 1.
                XmlNode data = doc.ChildNodes[1];

                foreach (XmlNode n in data.ChildNodes)
                {
                    if (n.Name == "scene")
                    {
                        // Builds a new scene from the registry, which becomes the new root. Its
                        // first child then becomes the active scene.
                        DialogueScene newscene = (DialogueScene)GetObject(n.Name);
                        rootScene = newscene;

                        newscene.FromXml(n, this);
                        // If a scene was already active, the setter moves its devices onto this
                        // first child.
                        ActiveScene = (DialogueScene)newscene.GetFirstChildNode();
                        AddStatics(ActiveScene);
                    }

                    if (n.Name == "scenesettings")
                    {
                        scenesettings = (SceneSettings)GetObject(n.Name);
                        scenesettings.SceneManager = this;
                        scenesettings.FromXml(n, this);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A failed load puts back the old tree, settings and statics, then tells the caller.
                UnLinkStatics(ActiveScene);
                rootScene = oldroot;
                scenesettings = oldsettings;
                // With no earlier active scene, the field is cleared directly, skipping the
                // setter.
                if (oldactive == null)
                    activescene = null;
                else
                {
                    ActiveScene = oldactive;
                    AddStatics(ActiveScene);
                }
                // Rethrows with the original stack trace after the state is restored.
                throw;
            }
        }

        public virtual void Save()
        {
            Save(this.FullFileName);
        }

        #region XML

        public XmlNode ToXml(XmlDocument doc)
        {
            // Appends a declaration and a root element to doc, so doc must be empty: XmlDocument
            // throws InvalidOperationException on a second document element.
            XmlNode node = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            doc.AppendChild(node);

            XmlNode root = doc.CreateElement("", "dialogue", "");
            XmlNode att = doc.CreateNode(XmlNodeType.Attribute, "version", string.Empty);
            att.Value = Version;
            root.Attributes.SetNamedItem(att);

            att = doc.CreateNode(XmlNodeType.Attribute, "application", string.Empty);
            att.Value = Application;
            root.Attributes.SetNamedItem(att);

            doc.AppendChild(root);

            //the scene should handle the looping
            XmlNode scene = rootScene.ToXml(doc);
            root.AppendChild(scene);
            // Settings are written after the scene; Load handles them in either order.
            root.AppendChild(scenesettings.ToXml(doc));
            return root;
        }

        public virtual void Save(string Name)
        {
            // FullFileName changes before writing, so it keeps the new name even if doc.Save
            // throws.
            FullFileName = Name;

            XmlDocument doc;
            doc = new XmlDocument();
            ToXml(doc);
            doc.Save(Name);
        }


        #endregion
    }
}
