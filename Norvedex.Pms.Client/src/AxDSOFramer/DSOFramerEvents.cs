namespace AxDSOFramer {
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::BeforeDocumentClosed event.
    ///</summary>
    public delegate void _DFramerCtlEvents_BeforeDocumentClosedEventHandler(object sender, _DFramerCtlEvents_BeforeDocumentClosedEvent e);
    
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::BeforeDocumentSaved event.
    ///</summary>
    public delegate void _DFramerCtlEvents_BeforeDocumentSavedEventHandler(object sender, _DFramerCtlEvents_BeforeDocumentSavedEvent e);
    
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::OnActivationChange event.
    ///</summary>
    public delegate void _DFramerCtlEvents_OnActivationChangeEventHandler(object sender, _DFramerCtlEvents_OnActivationChangeEvent e);
    
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::OnDocumentOpened event.
    ///</summary>
    public delegate void _DFramerCtlEvents_OnDocumentOpenedEventHandler(object sender, _DFramerCtlEvents_OnDocumentOpenedEvent e);
    
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::OnFileCommand event.
    ///</summary>
    public delegate void _DFramerCtlEvents_OnFileCommandEventHandler(object sender, _DFramerCtlEvents_OnFileCommandEvent e);
    
    /// <summary>
    ///This delegate is used for the _DFramerCtlEvents_Event::OnSaveCompleted event.
    ///</summary>
    public delegate void _DFramerCtlEvents_OnSaveCompletedEventHandler(object sender, _DFramerCtlEvents_OnSaveCompletedEvent e);
}
