using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace IxneMex.General
{
    /// <summary>
    /// A Simple XML Properties File utility.
    /// </summary>
    public class PropertiesBase
    {
        /// <summary>
        /// Stays null until first use; every public accessor loads the file lazily before reading
        /// or writing nodes.
        /// </summary>
        protected XmlDocument propertiesXMLDocument = null;
        protected String propertiesFilePath = null;

        private Dictionary<string, Dictionary<string, string>> metadata = null;

        /// <summary>
        /// Created on first read. Metadata lives only in memory and is not part of the XML that
        /// saveProperties writes.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Metadata
        {
            get
            {
                if (this.metadata == null)
                    this.metadata = new Dictionary<string, Dictionary<string, string>>();
                return metadata;
            }
        }

        /// <summary>
        /// Combined with propertiesFilePath using a backslash. Set this and rootTag before the
        /// first load, because lookups build XPath from rootTag and the loaded root element keeps
        /// the old tag.
        /// </summary>
        protected String propertiesFileName = "PropertiesBase.xml";

        /// <summary>
        /// Specify the root tag of the XML file so that the workspace
        /// can read the properties properly.
        /// 
        /// This cannot be the same as any of the property names
        /// </summary>
        protected String rootTag = "propertiesBase";

        /// <summary>
        /// Construct the PropertiesBase File Utility
        /// </summary>
        /// <param name="propertiesFilePath">The directory that contains the properties file</param>
        public PropertiesBase(String propertiesFilePath)
        {
            this.propertiesFilePath = propertiesFilePath;
        }

        /// <summary>
        /// This method loads the list of properties.
        /// </summary>
        protected void loadProperties()
        {
            propertiesXMLDocument = new XmlDocument();

            // A missing file and a whitespace-only file are treated alike: a fresh document is
            // built and written over the file.
            if (File.Exists(propertiesFilePath + "\\" + propertiesFileName)
                && File.ReadAllText(propertiesFilePath + "\\" + propertiesFileName).Trim().Length > 0)
            {
                FileStream fs = new FileStream(propertiesFilePath + "\\" + propertiesFileName, FileMode.Open, FileAccess.Read);
                XmlTextReader xmlReader = new XmlTextReader(fs);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while reading.
                xmlReader.XmlResolver = null;

                try
                {
                    propertiesXMLDocument.Load(xmlReader);
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                Console.Out.WriteLine("Unable to load properties file.");

                // Create File and Base XML Element
                // ----------------------------------
                XmlNode node = propertiesXMLDocument.CreateNode(XmlNodeType.Element, this.rootTag, "");
                // The root element must exist before setupAllProperties runs, because
                // addPropertyNode appends to DocumentElement.
                propertiesXMLDocument.AppendChild(node);

                // Create properties from view model
                // -----------------------------------
                this.setupAllProperties();

                // Save properties file
                this.saveProperties();
            }
        }

        public void setPropertiesFileName(string name)
        {
            this.propertiesFileName = name;
        }

        public void setRootTag(string name)
        {
            this.rootTag = name;
        }

        /// <summary>
        /// Subclasses add default nodes here with addPropertyNode. It runs only when the file is
        /// missing or blank; the base adds nothing.
        /// </summary>
        public virtual void setupAllProperties()
        {

        }

        /// <summary>
        /// Called when getProperty finds no node. An override may add one with a default value; the
        /// base only saves, so the lookup stays empty and the caller gets "".
        /// </summary>
        protected virtual void initializeProperty(String propertyName)
        {
            this.saveProperties();
        }

        protected virtual void initializeProperty(String parentPropertyName, String childPropertyName)
        {
            this.saveProperties();
        }

        /// <summary>
        /// Use this method to add properties NOT contained in a category node to the XML Settings file.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue">Value as a string</param>
        protected void addPropertyNode(String propertyName, String propertyValue)
        {
            // During setupAllProperties the document already exists, so this does not reenter
            // loadProperties.
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            // Calling again with the same name appends a second node; lookups return only the
            // first.
            XmlNode parent = propertiesXMLDocument.CreateNode(XmlNodeType.Element, propertyName, "");
            parent.InnerText = propertyValue;
            root.AppendChild(parent);
        }

        /// <summary>
        /// Use this method to add properties of a category to the XML Settings file.
        /// </summary>
        /// <param name="parentPropertyName"></param>
        /// <param name="childPropertyName"></param>
        /// <param name="propertyValue">Value as a string</param>
        protected virtual void addPropertyNode(String parentPropertyName, String childPropertyName, String propertyValue)
        {
            // Expects the document to be loaded already; unlike the two-argument overload it does
            // not call loadProperties.
            XmlNode newCategoryNode;

            XmlNode root = propertiesXMLDocument.DocumentElement;

            // The category node is created on its first child and reused for later children.
            XmlNode parent = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentPropertyName);

            if (parent == null)
            {
                newCategoryNode = propertiesXMLDocument.CreateNode(XmlNodeType.Element, parentPropertyName, "");
                root.AppendChild(newCategoryNode);

                parent = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentPropertyName);
            }

            newCategoryNode = propertiesXMLDocument.CreateNode(XmlNodeType.Element, childPropertyName, "");
            newCategoryNode.InnerText = propertyValue;
            parent.AppendChild(newCategoryNode);
        }

        /// <summary>
        /// This method saves the properties.
        /// </summary>
        protected internal virtual void saveProperties()
        {
            // Creates the folder so the first save into a new location succeeds. FileMode.Create
            // truncates any existing file.
            if (!System.IO.Directory.Exists(this.propertiesFilePath))
                System.IO.Directory.CreateDirectory(this.propertiesFilePath);

            FileStream fs = new FileStream(this.propertiesFilePath + "\\" + this.propertiesFileName, FileMode.Create, FileAccess.Write);
            propertiesXMLDocument.Save(fs);

            fs.Close();
        }

        public virtual void AddMetadata(String propertyName, String propertyNode, String metadataValue)
        {
            // Repeating a property and node pair replaces the stored value instead of throwing.
            if (!this.Metadata.ContainsKey(propertyName))
                this.Metadata.Add(propertyName, new Dictionary<string,string>());

            if (this.Metadata[propertyName].ContainsKey(propertyNode))
                this.Metadata[propertyName][propertyNode] = metadataValue;
            else
                this.Metadata[propertyName].Add(propertyNode, metadataValue);
        }

        public virtual Dictionary<string, Dictionary<string, string>> GetMetadata()
        {
            // This is the live dictionary, so callers' edits change this object's metadata.
            return this.Metadata;
        }

        /// <summary>
        /// This method gets an array of the property names from the XML.
        /// </summary>
        /// <returns></returns>
        public virtual String[] GetPropertyNames()
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            List<String> propertyNames = new List<String>();

            XmlNode root = propertiesXMLDocument.DocumentElement;

            // ChildNodes also holds comments and text, which appear under names such as
            // "#comment".
            foreach (XmlNode child in root.ChildNodes)
            {
                propertyNames.Add(child.Name);
            }

            return propertyNames.ToArray();
        }

        /// <summary>
        /// This method gets the property and returns the value as a string.
        /// If the property is not found an empty string is returned.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual String getProperty(String property)
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            // The name is spliced into XPath and must be a valid element name, or SelectSingleNode
            // throws.
            XmlNode node = root.SelectSingleNode("/" + this.rootTag + "/child::" + property);
            if (node == null)
            {
                this.initializeProperty(property);
                // Looked up again so a node added by an initializeProperty override is returned on
                // the first read.
                node = root.SelectSingleNode("/" + this.rootTag + "/child::" + property);

                if (node == null)
                    return "";
                else
                    return node.InnerText;
            }
            else
            {
                return node.InnerText;
            }
        }

        /// <summary>
        /// This method gets the property and returns the value as a string.
        /// If the property is not found an empty string is returned.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual String getProperty(String parentProperty, String childProperty)
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            XmlNode node = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentProperty + "/child::" + childProperty);
            if (node == null)
            {
                // Same two-step lookup as the single-level form, for a child inside a category.
                this.initializeProperty(parentProperty, childProperty);
                node = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentProperty + "/child::" + childProperty);

                if (node == null)
                {
                    return "";
                }
                else
                {
                    return node.InnerText;
                }
            }
            else
            {
                return node.InnerText;
            }
        }

        /// <summary>
        /// This method gets the property node and returns the entire property node object.
        /// If the property is not found null is returned.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual XmlNode getPropertyNode(String property)
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            // Unlike getProperty, this does not call initializeProperty and returns null when the
            // node is absent.
            XmlNode node = root.SelectSingleNode("/" + this.rootTag + "/child::" + property);
            return node;
        }

        /// <summary>
        /// This method sets the value of the specified property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="propertyValue"></param>
        public virtual void setProperty(String property, String propertyValue)
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            XmlNode node = root.SelectSingleNode("/" + this.rootTag + "/child::" + property);
            // A missing property is created directly with the given value; initializeProperty is
            // not consulted.
            if (node == null)
            {
                XmlNode n = propertiesXMLDocument.CreateNode(XmlNodeType.Element, property, "");
                n.InnerText = propertyValue;
                root.AppendChild(n);
            }
            else
            {
                node.InnerText = propertyValue;
            }

            this.saveProperties();
        }

        /// <summary>
        /// This method sets the value of the specified property.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="propertyValue"></param>
        public virtual void setProperty(String parentProperty, String childProperty, String propertyValue)
        {
            if (propertiesXMLDocument == null)
            {
                this.loadProperties();
            }

            XmlNode root = propertiesXMLDocument.DocumentElement;

            XmlNode node = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentProperty + "/child::" + childProperty);
            if (node == null)
            {
                // Gives an override the chance to create the node first. If it is still absent,
                // addPropertyNode creates both category and child.
                this.initializeProperty(parentProperty, childProperty);
                node = root.SelectSingleNode("/" + this.rootTag + "/child::" + parentProperty + "/child::" + childProperty);
            }

            if (node == null)
                this.addPropertyNode(parentProperty, childProperty, propertyValue);
            else
                node.InnerText = propertyValue;
            // Every set rewrites the whole file.
            this.saveProperties();
        }
    }
}
