// Stand-in for the WCM web service: starts it, e.g. with --urls http://127.0.0.1:5080.
Calrara.WcmService.WcmServiceApp.Create(args).Run();
